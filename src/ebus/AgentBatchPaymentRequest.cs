/*
 * Builds an EBUS batch request of type "AgentBatch" for agent payments. Batch-level fields go in
 * agentBatch, receiving-account fields in dicRequest, and one dictionary per order in dic.
 * checkRequest cross-checks the batch totals against dic and iSumAmount, then checks each detail.
 * RequestJSONMessage joins all three into one JSON body. Callers must fill every expected key,
 * because missing keys throw KeyNotFoundException, which extendPostJSONRequest reports as 1999.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{
    /// <summary>
    /// Each entry of dic must hold SeqNo, OrderNo, AgentSignNo, OrderAmount, CommodityType,
    /// InstallmentMark, ProductName and IsBreakAccount. It must also hold InstallmentCode and
    /// InstallmentNum when InstallmentMark is "1".
    /// </summary>
    public class AgentBatchPaymentRequest : com.solmeren.trustpay.client.TrxRequest
    {
        //批次int对应一个订单
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }

        /// <summary>
        /// The caller sets this to the expected total. checkRequest compares it with the parsed
        /// AgentAmount and does not add up the detail amounts itself.
        /// </summary>
        public decimal iSumAmount = 0;
        public Dictionary<string, string> agentBatch = null;
        public Dictionary<string, string> dicRequest = null;

        public AgentBatchPaymentRequest()
            : base(TrxRequest.EC_MERCHANT_TYPE_EBUS)
        {//ECMerchantType
            // The keys are created empty so that the checks find them. Values left empty fail the
            // format checks in checkRequest.
            agentBatch = new Dictionary<string, string> { { "BatchNo", "" }, { "BatchDate", "" }, { "BatchTime", "" }, { "AgentCount", "" }, { "AgentAmount", "" } };
            // TrxType is fixed to "AgentBatch", and CurrencyCode must become "156" to pass
            // checkRequest.
            dicRequest = new Dictionary<string, string> { { "ReceiveAccount", "" }, { "ReceiveAccName", "" }, { "CurrencyCode", "" }, { "TrxType", "AgentBatch" } };
            // Empty at first. AgentCount must later equal the number of entries added here.
            dic = new Dictionary<int, Dictionary<string, string>>();
        }

        // implements interface
        /// <summary>	检查请求对象是否符合接口规范
        /// </summary>
        /// <exception cref="com.solmeren.trustpay.client.TrxException">检查有任一项目不符合接口规范，则会报错误讯息收集器。
        /// </exception>
        protected internal override void checkRequest()
        {
            //批次总笔数检查
            if (agentBatch == null)
                throw new TrxException("1101", "商户提交的交易资料不合法", "批次信息不允许为空");
            int tAgentCount;
            // AgentCount must parse as an integer equal to dic.Count. For example, "2" with two
            // details passes, while "3" or "two" fails with 1101.
            if (!int.TryParse(agentBatch["AgentCount"].ToString(), out tAgentCount) || tAgentCount != dic.Count)
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "批内明细合计笔数(" + dic.Count + ")与批次的总笔数(" + agentBatch["AgentCount"] + ")不符");
            }
            //批次总笔数检查(不能超过10000笔)
            if (dic.Count > ILength.MAXSUMCOUNT)
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "批次的总笔数(" + dic.Count + ")超过最大限制(" + ILength.MAXSUMCOUNT + ")");
            }
            // Decimal equality ignores trailing zeros, so an AgentAmount of "100.00" matches an
            // iSumAmount of 100.
            decimal SumAmount = 0;
            try
            {
                // A value that cannot be parsed is reported as 1100 here, before the format check
                // at 620 runs.
                SumAmount = decimal.Parse(agentBatch["AgentAmount"].ToString());
            }
            catch (Exception)
            {

                throw new TrxException("1100", "批量授权扣款总金额不正确");
            }
            if (SumAmount != iSumAmount)
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "批内明细合计金额(" + agentBatch["AgentAmount"] + ")与批次的总金额(" + iSumAmount + ")不符");
            }
            // The batch-level format checks run only after the count and amount checks, so a
            // mismatch there is reported first.
            if (!DataVerifier.isValidString(agentBatch["BatchNo"].ToString(), ILength.BATCHNO_LEN))
                throw new TrxException("1101", "商户提交的交易资料不合法", "批次号长度超过限制或为空");
            if (!DataVerifier.isValidDate(agentBatch["BatchDate"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "批次日期格式不正确");
            if (!DataVerifier.isValidTime(agentBatch["BatchTime"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "批次时间格式不正确");

            if (!DataVerifier.isValidAmount(agentBatch["AgentAmount"].ToString(), 2))
                throw new TrxException("1101", "商户提交的交易资料不合法", "批量授权扣款总金额不正确");
            // tAgentCount already equals dic.Count and has passed the cap check above, so this
            // mainly enforces the DataVerifier rule on the text of AgentCount.
            if ((!DataVerifier.isValid(agentBatch["AgentCount"].ToString())) || tAgentCount > ILength.MAXSUMCOUNT)
                throw new TrxException("1101", "商户提交的交易资料不合法", "批量授权扣款总笔数不合法");
            // Compared as text, so only exactly "156" is accepted.
            if (!dicRequest["CurrencyCode"].ToString().Equals("156"))
                throw new TrxException("1101", "商户提交的交易资料不合法", "币种不合法");

            //------------------明细信息检查-----------------------
            foreach (int count in dic.Keys)
            {
                //订单序列号检查
                if (!DataVerifier.isValid(dic[count]["SeqNo"].ToString()))
                    throw new TrxException("1100", "商户提交的交易资料不合法", "序列号不合法");

                // The detail checks stop at the first failing entry, in the order of dic.Keys.
                if (!DataVerifier.isValidString(dic[count]["OrderNo"].ToString(), ILength.ORDERID_LEN))
                    throw new TrxException("1100", "商户提交的交易资料不合法", "交易编号不合法");
                if ((dic[count]["AgentSignNo"].ToString()).Equals(""))
                    throw new TrxException("1100", "商户提交的交易资料不合法", "授权支付签约号不合法");
                if (!DataVerifier.isValidAmount(dic[count]["OrderAmount"].ToString(), 2))
                    throw new TrxException("1100", "商户提交的交易资料不合法", "账单金额不合法");

                if ((!dic[count]["CommodityType"].ToString().Length.Equals(4)))
                    throw new TrxException("1101", "商户提交的交易资料不合法", "商品种类不合法");
                // InstallmentMark must be exactly "1" or "0". Any other value, including "",
                // fails.
                if ((!dic[count]["InstallmentMark"].ToString().Equals("1")) && (!dic[count]["InstallmentMark"].ToString().Equals("0")))
                    throw new TrxException("1101", "商户提交的交易资料不合法", "分期标识为空或输入非法");
                // The installment fields are read only when the mark is "1", so a detail with mark
                // "0" may omit them.
                if (dic[count]["InstallmentMark"].ToString().Equals("1"))
                {
                    // For example, "12345678" passes and "1234" fails. The check is on length
                    // only.
                    if (!dic[count]["InstallmentCode"].ToString().Length.Equals(8))
                    {
                        throw new TrxException("1101", "商户提交的交易资料不合法", "分期代码长度应该为8位");
                    }
                    // The count must pass DataVerifier.isValid and be at most two characters long,
                    // so "12" passes and "120" fails.
                    if ((!DataVerifier.isValid(dic[count]["InstallmentNum"].ToString())) || dic[count]["InstallmentNum"].ToString().Length > 2)
                    {
                        throw new TrxException("1101", "商户提交的交易资料不合法", "分期期数非有效数字或者长度超过2");
                    }
                }

                if (!DataVerifier.isValidString(dic[count]["ProductName"].ToString(), ILength.PRODUCT_NAME_LEN))
                    throw new TrxException("1100", "商户提交的交易资料不合法", "商品名称不合法");
                // IsBreakAccount must be exactly "1" or "0".
                if (((dic[count])["IsBreakAccount"] != "1") && ((dic[count])["IsBreakAccount"] != "0"))
                    throw new TrxException("1101", "商户提交的交易资料不合法", "交易是否分账设置异常，必须为：0或1");
            }
        }

        /// <summary>
        /// With one detail, this yields
        /// {"ReceiveAccount":"...",...,"TrxType":"AgentBatch","AgentBatch":{...},"Details":[{...}]},
        /// where the final brace ends the whole body.
        /// </summary>
        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    //基本信息
                    String lStrWithholdingRequest = "\"AgentBatch\":";
                    // WriteDictionary leaves its object open. The "}" added next closes AgentBatch
                    // before Details begins.
                    lStrWithholdingRequest += JSON.WriteDictionary(agentBatch);
                    //明细
                    lStrWithholdingRequest += "},\"Details\":";
                    // The result is a complete JSON array, or "[]" when dic is empty.
                    lStrWithholdingRequest += JSON.WriteDictionarys(dic);
                    //完成最后闭合
                    lStrWithholdingRequest += "}";
                    // The request fields open the outer object. The AgentBatch and Details text is
                    // appended after a comma, and its final "}" closes that object.
                    String lStrWithholdingRequest_Return = JSON.WriteDictionary(dicRequest);
                    lStrWithholdingRequest_Return += ",";
                    lStrWithholdingRequest_Return += lStrWithholdingRequest;
                    return lStrWithholdingRequest_Return;
                }
                catch (Exception e)
                {
                    // Any error while building the text, such as a null dictionary, is reported as
                    // 1304.
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }
}
