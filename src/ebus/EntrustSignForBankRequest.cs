/*
 * Builds an EntrustSign request carrying agreement terms such as the payment limit, payment cycle,
 * customer certificate and notification settings. checkRequest has an empty body, so the
 * dictionary reaches RequestJSONMessage as the caller left it. RequestJSONMessage serializes it
 * and closes it with a brace.
 */
namespace com.solmeren.trustpay.client.ebus
{
    using System;
    using System.Collections.Generic;
    using com.solmeren.trustpay.client;

    public class EntrustSignForBankRequest : TrxRequest
    {
        //商户提交的请求信息
        public Dictionary<string, string> entrustSignRequest = null;

        public EntrustSignForBankRequest()
            : base("EBUS")
        {
            // All fifteen terms start empty and go out empty unless the caller sets them; TrxType
            // is fixed to EntrustSign.
            entrustSignRequest = new Dictionary<string, string>(){
                 {"SignNo", ""},//签约号
                 {"BusinessCode", ""}, //业务类型              
                 {"SignChannel", ""}, //签约渠道            
                 {"SubMerchantNo", ""}, //子商户编号
                 {"SinglePaymentLimit", ""},  //单笔支付限额
                 {"InValidDate", ""},  //有效期                            
                 {"CustomCertType", ""},    //用户证件类型  
                 {"CustomCertNo", ""},  //用户证件号码          
                 {"PaymentType", ""},   //付款方式
                 {"PayUnit", ""},     //周期内时间单位     
                 {"PayStep", ""},   //周期      
                 {"PayFrequency", ""},  //周期内次数             
                 {"SignDesc", ""},  //签约协议描述      
                 {"NotifyType", ""}, //通知类型                
                 {"NotifyUrl", ""}, //结果通知网址    
                 {"TrxType", "EntrustSign"}
             };
        }

        protected internal override void checkRequest()
        {
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    string requestJSON = JSON.WriteDictionary(entrustSignRequest);
                    // The brace closes the object whose members WriteDictionary wrote; errors are
                    // rethrown as TrxException code 1304.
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
