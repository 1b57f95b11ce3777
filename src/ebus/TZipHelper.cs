/*
 * Converts between files or text and Base64 strings of zip archives using SharpZipLib, all in
 * memory. Each zip method writes one entry and calls Finish on the stream before taking the bytes.
 * Each unzip method reads only the first entry of the archive. Text is encoded as UTF-16
 * (Encoding.Unicode) on both sides, so ZipTextToBase64String and UnzipTextFromBase64String
 * round-trip. UnzipFileFromBase64String asks GetFileName where its output goes.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace com.solmeren.trustpay.client.ebus
{
public class TZipHelper
    {
		/// <summary>
		/// The class holds no state; every helper is static.
		/// </summary>
		public TZipHelper()
        {
        }

        /// <summary>
        /// 压缩一个文件并转换为Base64编码的字符串。
        /// </summary>
        /// <param name="fileName">要压缩的文件完整路径</param>
        public static string ZipFileToBase64String(string fileName)
        {
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				using (MemoryStream ms = new MemoryStream())
				{
					using (ZipOutputStream zipStream = new ZipOutputStream(ms))
					{
						// Only the file name is kept as the entry name, so unzipping into a
						// directory recreates the bare name there.
						ZipEntry zipEntry = new ZipEntry(Path.GetFileName(fileName));
                        zipStream.PutNextEntry(zipEntry);

                        byte[] buffer = new byte[1024];
						int bytesRead = 0;
						while ((bytesRead = fs.Read(buffer, 0, buffer.Length)) > 0)
						{
							zipStream.Write(buffer, 0, bytesRead);
						}

						zipStream.CloseEntry();
						// Finish writes the zip's closing records into ms before ToArray; without
						// it the Base64 would hold an incomplete archive.
						zipStream.Finish();

						return Convert.ToBase64String(ms.ToArray());
					}
				}
			}
        }

        /// <summary>
        /// 解压压缩得到的Base64编码字符串为文件
        /// </summary>
        /// <param name="base64String">要解压的Base64编码字符串</param>
        /// <param name="toDirectoryOrFileName">解压后文件的路径或完整的文件名（如果闲置所在文件夹则解压后的文件名为指定的文件名）</param>
        public static void UnzipFileFromBase64String(string base64String, string toDirectoryOrFileName)
        {
			byte[] bytes = Convert.FromBase64String(base64String);
			using (MemoryStream ms = new MemoryStream(bytes))
			{
				using (ZipInputStream zipStream = new ZipInputStream(ms))
				{
				
						// Only the first entry is read; any further entries in the archive are
						// ignored.
						ZipEntry zipEntry = zipStream.GetNextEntry();
						string unZipFileName= GetFileName(zipEntry.Name, toDirectoryOrFileName);
						// FileMode.Create overwrites an existing file of that name.
						using (FileStream fs = new FileStream(unZipFileName, FileMode.Create, FileAccess.Write))
						{
							byte[] buffer = new byte[1024];
							int bytesRead = 0;
                            while ((bytesRead = zipStream.Read(buffer, 0, buffer.Length)) > 0)
							{
								fs.Write(buffer, 0, bytesRead);
							}
							fs.Flush();
						}
					
				}
			}
        }

        /// <summary>
        /// 压缩文本并转换为Base64编码的字符串
        /// </summary>
        /// <param name="text">要压缩的文本</param>
        /// <returns>压缩后的Base64编码的字符串</returns>
        public static string ZipTextToBase64String(string text)
        {
			// Encoding.Unicode is UTF-16 little-endian, matching the decoding in
			// UnzipTextFromBase64String.
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(text);
			using (MemoryStream ms = new MemoryStream())
			{
				using (ZipOutputStream zipStream = new ZipOutputStream(ms))
				{
					// The entry name is fixed; the text unzip reads the first entry whatever its
					// name.
					ZipEntry zipEntry = new ZipEntry("ToBase64String");
					zipStream.PutNextEntry(zipEntry);
					zipStream.Write(bytes, 0, bytes.Length);
					zipStream.CloseEntry();
					zipStream.Finish();
					return Convert.ToBase64String(ms.ToArray());
				}
			}
        }


        /// <summary>
        /// 解压压缩得到的Base64编码字符串为普通文本
        /// </summary>
        /// <param name="base64String">要解压的Base64编码字符串</param>
        /// <returns>解压后的普通文本字符串</returns>
        public static string UnzipTextFromBase64String(string base64String)
        {
			 byte[] bytes = Convert.FromBase64String(base64String);
			using (MemoryStream ms = new MemoryStream(bytes))
			{
				using (ZipInputStream zipStream = new ZipInputStream(ms))
				{
					using (MemoryStream outStream = new MemoryStream())
					{
						// Fetching the entry moves the stream to the first entry's data; its name
						// is not used.
						ZipEntry zipEntry = zipStream.GetNextEntry();
						byte[] buffer = new byte[1024];
						int bytesRead = 0;
						while ((bytesRead = zipStream.Read(buffer, 0, buffer.Length)) > 0)
						{
							outStream.Write(buffer, 0, bytesRead);
						}

						bytes = outStream.ToArray();
						return System.Text.Encoding.Unicode.GetString(bytes);
					}
				}
			}
        }


        /// <summary>
        /// 根据 entryName 与 toDirectoryOrFileName 得到完整的压缩后的文件名
        /// </summary>
        /// <param name="entryName"></param>
        /// <param name="toDirectoryOrFileName"></param>
        private static string GetFileName(string entryName, string toDirectoryOrFileName)
        {
            // A trailing backslash marks a directory, and the entry name is appended to it. Any
            // other value is used as the full output path, and the entry name is ignored.
            if (toDirectoryOrFileName.EndsWith(@"\"))
            {
                string fileName = toDirectoryOrFileName + entryName;
                string baseDirectory = Path.GetFullPath(toDirectoryOrFileName);
                string fullFileName = Path.GetFullPath(fileName);
                // Example: with "C:\out\" and entry "a.txt" the result is "C:\out\a.txt". Entry
                // "..\b.txt" resolves to "C:\b.txt", which lies outside "C:\out\", so
                // InvalidDataException is thrown. The trailing backslash kept in baseDirectory
                // stops a sibling such as "C:\out2\" from passing the prefix test.
                if (!fullFileName.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidDataException("压缩文件中的文件名不在目标文件夹内：" + entryName);
                }
                // Returns the joined path as written, not the resolved fullFileName.
                return fileName;
            }

            return toDirectoryOrFileName;
        }
        

    }
}
