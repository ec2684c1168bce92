/*
 * Credit-card result carrying either a list of cards or a single card. Only this assembly sets
 * them.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetAccountCreditCardInfoResponse : ResponseBase
    {
        public List<AccountCreditCardInfo> CreditCardInfoList { get; internal set; }
        public AccountCreditCardInfo CreditCardInfo{ get; internal set; }
    }
}
