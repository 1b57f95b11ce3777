/*
 * Builds an AgentBatchQuery request for the EBUS channel. The caller fills BatchNo and BatchDate
 * in the public dictionary, checkRequest rejects bad values with a TrxException, and
 * RequestJSONMessage turns the same dictionary into message text. Two helpers map status codes
 * from a query result to Chinese labels.
 */
namespace com.solmeren.trustpay.client.ebus
{
    using System;
    using System.Collections.Generic;
    using com.solmeren.trustpay.client;

    public class AgentBatchPaymentQueryRequest : TrxRequest
    {
        //商户提交的请求信息
        public Dictionary<string, string> agentBatchQueryRequest = null;

        public AgentBatchPaymentQueryRequest()
            : base("EBUS")
        {
            // All three keys are created here so checkRequest can index them without a missing-key
            // error; TrxType is preset, and callers only overwrite the other two.
            agentBatchQueryRequest = new Dictionary<string, string>(){
                {"BatchNo", ""}, //批次号
                 {"BatchDate", ""}, //批次日期
                   {"TrxType", "AgentBatchQuery"}
             };
        }

        protected internal override void checkRequest()
        {
            // Checks run in order and the first failure throws, so an empty BatchNo is reported
            // even when the date is also bad.
            if (!DataVerifier.isValidString(agentBatchQueryRequest["BatchNo"].ToString(), ILength.BATCHNO_LEN))
                throw new TrxException("1101", "商户提交的交易资料不合法", "批次号长度超过限制或为空");
            if (!DataVerifier.isValidDate(agentBatchQueryRequest["BatchDate"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "批次日期格式不正确");
        }

        public string getBatchSatusChinese(string aStatus)
        {
            string cnStatus = "";
            // Equals is called on the argument, so a null status throws instead of reaching the
            // unknown label; e.g. "4" yields 批量提交成功 and "9" yields 未知状态.
            if (aStatus.Equals("0"))
            {
                cnStatus = "批量待复核";

            }
            else if (aStatus.Equals("1"))
            {
                cnStatus = "批量复核通过待发送";
            }
            else if (aStatus.Equals("2"))
            {
                cnStatus = "批量复核被驳回";
            }
            else if (aStatus.Equals("3"))
            {
                cnStatus = "批量等待处理";
            }
            else if (aStatus.Equals("4"))
            {
                cnStatus = "批量提交成功";
            }
            else if (aStatus.Equals("5"))
            {
                cnStatus = "批量提交失败";

            }
            else
            {
                cnStatus = "未知状态";
            }

            return cnStatus;
        }

        public string getBatchDetailStatusChinese(string aStatus)
        {
            string cnStatus = "";
            // Detail codes differ from batch codes: here "0" means success, whereas in
            // getBatchSatusChinese "0" means awaiting review.
            if (aStatus.Equals("X"))
            {
                cnStatus = "未处理";

            }
            else if (aStatus.Equals("0"))
            {
                cnStatus = "处理成功";
            }
            else if (aStatus.Equals("1"))
            {
                cnStatus = "处理失败";
            }
            else if (aStatus.Equals("2"))
            {
                cnStatus = "无回应";
            }
            else
            {
                cnStatus = "未知状态";
            }

            return cnStatus;
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    string requestJSON = JSON.WriteDictionary(agentBatchQueryRequest);
                    // The brace closes the object whose members WriteDictionary produced; any
                    // failure is rethrown as a TrxException with code 1304 carrying the inner
                    // message.
                    requestJSON += "}";
                    return requestJSON;
                }
                catch (Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }
}
