/*
 * Builds signed payment form data for a hosted payment gateway and reads the signed replies it
 * posts back. CybersourceRequest holds the merchant credentials and the order, billing, item and
 * token values. generatePostDataDictionary turns the base fields and the non-empty optional ones
 * into a key/value map and records their names in signed_field_names. generatePostData or
 * generateSignedPostDataDictionary then adds a signature from CybersourceSecurity.sign, using the
 * request's intent and secret key. CybersourceResponse wraps the returned fields, checks their
 * signature the same way, maps the decision to CStransactionStatus and sorts reason codes into
 * follow-up checks, while item and XmlTools render the returned fields as XML.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Xml.Serialization;
namespace JaldeRio.WebApi.sdk.Entities
{

    public class CybersourceRequest
    {
       
		/// <summary>
		/// Passed to CybersourceSecurity.sign with every signature. The parameterless constructor
		/// sets it to WEB; set it before generating data if another intent is wanted.
		/// </summary>
		public  CybersourceSecurity.INTENT intent;
        /// <summary>
        /// When true, generatePostDataDictionary also sends the non-empty billing, card,
        /// payment-method and item fields. When false, those values are never sent, even if they
        /// have been set.
        /// </summary>
        public bool prePopulateCustomerData;
        /// <summary>
        /// When true, the non-empty payment token, token-update and recurring fields are sent as
        /// well. Otherwise they are skipped whatever their values.
        /// </summary>
        public bool useTokenization;

        private String access_key = "";
        /// <summary>
        /// Used only as the key given to CybersourceSecurity.sign. It is never added to the posted
        /// fields.
        /// </summary>
        private String secret_key = "";
        private String profile_id = "";
        /// <summary>
        /// Public and sent as given. The parameterless constructor fills it with a new GUID string;
        /// the other constructor takes the caller's value.
        /// </summary>
        public String transaction_uuid = "";
        /// <summary>
        /// Comma list of the eleven fields that generatePostDataDictionary always adds, in the same
        /// order it adds them. The names of optional fields that are sent get appended, and the
        /// final list is itself one of the sent and signed fields.
        /// </summary>
        private String signed_field_names = "access_key,profile_id,transaction_uuid,signed_field_names,unsigned_field_names,signed_date_time,locale,transaction_type,reference_number,consumer_id,currency";
        /// <summary>
        /// Always sent. No property exposes it, so it stays empty unless changed inside the class.
        /// </summary>
        private String unsigned_field_names = "";
        /// <summary>
        /// Set once in a constructor, so a request built well before it is posted carries its
        /// construction time, not the posting time.
        /// </summary>
        private String signed_date_time = "";
        private String transaction_type = "";
        public String reference_number = "";
        private String amount = "";
        private String currency = "";
        private String locale = "";
        private String bill_to_forename = "";
        private String bill_to_surname = "";
        private String bill_to_address_line1 = "";
        private String bill_to_address_line2 = "";
        private String bill_to_address_city = "";
        private String bill_to_address_state = "";
        private String bill_to_address_country = "";
        private String bill_to_address_postal_code = "";
        private String bill_to_email = "";
        private String bill_to_phone = "";
        /// <summary>
        /// Always sent as consumer_id, even when empty, because it is one of the eleven base signed
        /// fields.
        /// </summary>
        private String consumer_id = "";
        private String card_type = "";
        private String payment_method = "";
        private String item_1_code = "";
        private String item_1_name = "";
        private String item_1_quantity = "";
        private String item_1_sku = "";
        private String item_1_unit_price = "";
        private String item_0_code = "";
        private String item_0_name = "";
        private String item_0_quantity = "";
        private String item_0_sku = "";
        private String item_0_unit_price = "";
        private String line_item_count = "";
        private String item_0_tax_amount = "";
        /// <summary>
        /// The token and recurring values below are sent only when useTokenization is true and the
        /// value is non-empty.
        /// </summary>
        private String allow_payment_token_update = "";
        private String payment_token = "";
        private String recurring_amount = "";
        private String recurring_automatic_renew = "";
        private String recurring_frequency = "";
        private String recurring_number_of_installments = "";
        private String recurring_start_date = "";

        /// <summary>
        /// Fills in the identifying defaults: a fresh GUID for transaction_uuid, the current UTC
        /// time, a sale in USD, English locale and WEB intent. Credentials, reference_number and
        /// Amount stay empty until the caller sets them.
        /// </summary>
        public CybersourceRequest()
        {
            transaction_uuid = Guid.NewGuid().ToString();
            // UTC time at whole-second precision with a literal T and a trailing Z, in the pattern
            // yyyy-MM-ddTHH:mm:ssZ.
            signed_date_time = DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
            Transaction_type = "sale";
            Currency = "USD";
            locale = "en";
			intent = CybersourceSecurity.INTENT.WEB;
        }

        /// <summary>
        /// The caller supplies the identifiers and the amount. Time and locale are filled as in the
        /// parameterless constructor; intent, credentials and both flags keep their field values.
        /// </summary>
        public CybersourceRequest(String transaction_uuid, String transaction_type, String reference_number, String amount, String currency)
        {
            this.transaction_uuid = transaction_uuid;
            signed_date_time = DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
            Transaction_type = transaction_type;
            this.reference_number = reference_number;
            Amount = amount;
            Currency = currency;
            locale = "en";
        }

        /// <summary>
        /// Builds the field map and signs it. It then writes each pair as key=value&amp; in the
        /// map's enumeration order and ends with signature=…, so two fields a=1 and b=2 give
        /// a=1&amp;b=2&amp;signature=S. Values are written as they stand.
        /// </summary>
        public String generatePostData()
        {
            IDictionary<String, String> dict = generatePostDataDictionary();
            // Signing must happen on the finished map, after generatePostDataDictionary has stored
            // the final signed_field_names. That way the signature covers the same list the
            // receiver reads.
            String signature = CybersourceSecurity.sign(dict, intent, secret_key);
            var builder = new StringBuilder();
            foreach (KeyValuePair<String, String> entry in dict)
                builder.Append(string.Format("{0}={1}&", entry.Key, entry.Value));
            builder.Append(string.Format("signature={0}", signature));
            return builder.ToString();
        }

        /// <summary>
        /// Returns the same fields as a map with a signature entry, for callers that post the form
        /// fields themselves. The signature is added after signing, so it is not among the signed
        /// fields.
        /// </summary>
        public IDictionary<String, String> generateSignedPostDataDictionary()
        {
            IDictionary<String, String> dict = generatePostDataDictionary();
            dict.Add("signature", CybersourceSecurity.sign(dict, intent, secret_key));
            return dict;
        }

        /// <summary>
        /// Always adds the eleven base fields, even when their values are empty. It then adds each
        /// optional field only if its value is non-empty and its group flag allows it, appending
        /// that name to signed_field_names. For example, with Amount "25.00" and both flags false,
        /// the map has twelve entries and the list ends ",currency,amount".
        /// </summary>
        private IDictionary<String, String> generatePostDataDictionary()
        {
            IDictionary<String, String> dict = new Dictionary<String, String>();
            // These eleven keys match the initial signed_field_names one for one. A new base key
            // added here needs its name added to that list too.
            dict.Add("access_key", access_key);
            dict.Add("profile_id", profile_id);
            dict.Add("transaction_uuid", transaction_uuid);
            // Placeholder holding the initial list. It is overwritten at the end, once the
            // optional names are known.
            dict.Add("signed_field_names", signed_field_names);
            dict.Add("unsigned_field_names", unsigned_field_names);
            dict.Add("signed_date_time", signed_date_time);
            dict.Add("locale", locale);
            dict.Add("transaction_type", Transaction_type);
            dict.Add("reference_number", reference_number);
            dict.Add("consumer_id", consumer_id);
            dict.Add("currency", Currency);
            // An empty or null Amount sends no amount key and leaves amount out of the signed
            // list.
            if (!String.IsNullOrEmpty(Amount))
            {
                dict.Add("amount", Amount);
                signed_field_names += ",amount";
            }
            // Billing, card, payment-method and item fields. Each is included only when its own
            // value is non-empty.
            if (prePopulateCustomerData)
            {
                if (!String.IsNullOrEmpty(bill_to_forename))
                {
                    dict.Add("bill_to_forename", bill_to_forename);
                    signed_field_names += ",bill_to_forename";
                }
                if (!String.IsNullOrEmpty(bill_to_surname))
                {
                    dict.Add("bill_to_surname", bill_to_surname);
                    signed_field_names += ",bill_to_surname";
                }
                if (!String.IsNullOrEmpty(bill_to_address_line1))
                {
                    dict.Add("bill_to_address_line1", bill_to_address_line1);
                    signed_field_names += ",bill_to_address_line1";
                }
                if (!String.IsNullOrEmpty(bill_to_address_line2))
                {
                    dict.Add("bill_to_address_line2", bill_to_address_line2);
                    signed_field_names += ",bill_to_address_line2";
                }
                if (!String.IsNullOrEmpty(bill_to_address_city))
                {
                    dict.Add("bill_to_address_city", bill_to_address_city);
                    signed_field_names += ",bill_to_address_city";
                }
                if (!String.IsNullOrEmpty(bill_to_address_state))
                {
                    dict.Add("bill_to_address_state", bill_to_address_state);
                    signed_field_names += ",bill_to_address_state";
                }
                if (!String.IsNullOrEmpty(bill_to_address_country))
                {
                    dict.Add("bill_to_address_country", bill_to_address_country);
                    signed_field_names += ",bill_to_address_country";
                }
                if (!String.IsNullOrEmpty(bill_to_address_postal_code))
                {
                    dict.Add("bill_to_address_postal_code", bill_to_address_postal_code);
                    signed_field_names += ",bill_to_address_postal_code";
                }
                if (!String.IsNullOrEmpty(bill_to_email))
                {
                    dict.Add("bill_to_email", bill_to_email);
                    signed_field_names += ",bill_to_email";
                }
                if (!String.IsNullOrEmpty(bill_to_phone))
                {
                    dict.Add("bill_to_phone", bill_to_phone);
                    signed_field_names += ",bill_to_phone";
                }
                if (!String.IsNullOrEmpty(card_type))
                {
                    dict.Add("card_type", card_type);
                    signed_field_names += ",card_type";
                }
                if (!String.IsNullOrEmpty(payment_method))
                {
                    dict.Add("payment_method", payment_method);
                    signed_field_names += ",payment_method";
                }
                if (!String.IsNullOrEmpty(item_1_code))
                {
                    dict.Add("item_1_code", item_1_code);
                    signed_field_names += ",item_1_code";
                }
                if (!String.IsNullOrEmpty(item_1_name))
                {
                    dict.Add("item_1_name", item_1_name);
                    signed_field_names += ",item_1_name";
                }
                if (!String.IsNullOrEmpty(item_1_quantity))
                {
                    dict.Add("item_1_quantity", item_1_quantity);
                    signed_field_names += ",item_1_quantity";
                }
                if (!String.IsNullOrEmpty(item_1_sku))
                {
                    dict.Add("item_1_sku", item_1_sku);
                    signed_field_names += ",item_1_sku";
                }
                if (!String.IsNullOrEmpty(item_0_code))
                {
                    dict.Add("item_0_code", item_0_code);
                    signed_field_names += ",item_0_code";
                }
                if (!String.IsNullOrEmpty(item_0_name))
                {
                    dict.Add("item_0_name", item_0_name);
                    signed_field_names += ",item_0_name";
                }
                if (!String.IsNullOrEmpty(item_0_quantity))
                {
                    dict.Add("item_0_quantity", item_0_quantity);
                    signed_field_names += ",item_0_quantity";
                }
                if (!String.IsNullOrEmpty(item_0_sku))
                {
                    dict.Add("item_0_sku", item_0_sku);
                    signed_field_names += ",item_0_sku";
                }
                if (!String.IsNullOrEmpty(item_0_tax_amount))
                {
                    dict.Add("item_0_tax_amount", item_0_tax_amount);
                    signed_field_names += ",item_0_tax_amount";
                }
                if (!String.IsNullOrEmpty(line_item_count))
                {
                    dict.Add("line_item_count", line_item_count);
                    signed_field_names += ",line_item_count";
                }
            }
            // Token and recurring fields. Each is included only when its own value is non-empty.
            if (useTokenization)
            {
                if (!String.IsNullOrEmpty(payment_token))
                {
                    dict.Add("payment_token", payment_token);
                    signed_field_names += ",payment_token";
                }
                if (!String.IsNullOrEmpty(allow_payment_token_update))
                {
                    dict.Add("allow_payment_token_update", allow_payment_token_update);
                    signed_field_names += ",allow_payment_token_update";
                }
                if (!String.IsNullOrEmpty(Recurring_amount))
                {
                    dict.Add("recurring_amount", Recurring_amount);
                    signed_field_names += ",recurring_amount";
                }
                if (!String.IsNullOrEmpty(Recurring_automatic_renew))
                {
                    dict.Add("recurring_automatic_renew", Recurring_automatic_renew);
                    signed_field_names += ",recurring_automatic_renew";
                }
                if (!String.IsNullOrEmpty(Recurring_frequency))
                {
                    dict.Add("recurring_frequency", Recurring_frequency);
                    signed_field_names += ",recurring_frequency";
                }
                if (!String.IsNullOrEmpty(Recurring_number_of_installments))
                {
                    dict.Add("recurring_number_of_installments", Recurring_number_of_installments);
                    signed_field_names += ",recurring_number_of_installments";
                }
                if (!String.IsNullOrEmpty(Recurring_start_date))
                {
                    dict.Add("recurring_start_date", Recurring_start_date);
                    signed_field_names += ",recurring_start_date";
                }
            }
            // The indexer replaces the entry added earlier with the grown list. Without it, the
            // sent list would name only the base fields while the extra fields are still present
            // in the map.
            dict["signed_field_names"] = signed_field_names;
            return dict;
        }

        private String Sign(IDictionary<String, String> parameters)
        {
            String signed_field_names = "";
            try
            {
                signed_field_names = parameters["signed_field_names"];
            }
            catch (Exception e)
            {
                throw e;
            }
            String[] signed_field_names_array = signed_field_names.Split(',');
            IDictionary<String, String> dict = new Dictionary<String, String>();
            try
            {
                foreach (String item in signed_field_names_array)
                {
                    dict.Add(item, parameters[item]);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return CybersourceSecurity.sign(dict, intent, secret_key);
        }

        public String ProfileID
        {
            get { return profile_id; }
            set { profile_id = value; }
        }

        public String AccessKey
        {
            get { return access_key; }
            set { access_key = value; }
        }

        public String SecretKey
        {
            get { return secret_key; }
            set { secret_key = value; }
        }

        /// <summary>
        /// Backs the bill_to_forename field; Bill_to_LastName likewise backs bill_to_surname.
        /// </summary>
        public String Bill_to_FirstName
        {
            get { return bill_to_forename; }
            set { bill_to_forename = value; }
        }

        public String Bill_to_LastName
        {
            get { return bill_to_surname; }
            set { bill_to_surname = value; }
        }

        public String Bill_to_address_line1
        {
            get { return bill_to_address_line1; }
            set { bill_to_address_line1 = value; }
        }

        public String Bill_to_address_line2
        {
            get { return bill_to_address_line2; }
            set { bill_to_address_line2 = value; }
        }

        public String Bill_to_address_city
        {
            get { return bill_to_address_city; }
            set { bill_to_address_city = value; }
        }

        public String Bill_to_address_state
        {
            get { return bill_to_address_state; }
            set { bill_to_address_state = value; }
        }

        public String Bill_to_address_country
        {
            get { return bill_to_address_country; }
            set { bill_to_address_country = value; }
        }

        public String Bill_to_address_postal_code
        {
            get { return bill_to_address_postal_code; }
            set { bill_to_address_postal_code = value; }
        }

        public String Bill_to_email
        {
            get { return bill_to_email; }
            set { bill_to_email = value; }
        }

        public String Bill_to_phone
        {
            get { return bill_to_phone; }
            set { bill_to_phone = value; }
        }

        public String Consumer_ID
        {
            get { return consumer_id; }
            set { consumer_id = value; }
        }

        public String Card_type
        {
            get { return card_type; }
            set { card_type = value; }
        }

        public String Payment_method
        {
            get { return payment_method; }
            set { payment_method = value; }
        }

        public String Item_1_code
        {
            get { return item_1_code; }
            set { item_1_code = value; }
        }

        public String Item_1_name
        {
            get { return item_1_name; }
            set { item_1_name = value; }
        }

        public String Item_1_quantity
        {
            get { return item_1_quantity; }
            set { item_1_quantity = value; }
        }

        public String Item_1_sku
        {
            get { return item_1_sku; }
            set { item_1_sku = value; }
        }

        public String Item_1_unit_price
        {
            get { return item_1_unit_price; }
            set { item_1_unit_price = value; }
        }

        public String Item_0_code
        {
            get { return item_0_code; }
            set { item_0_code = value; }
        }

        public String Item_0_name
        {
            get { return item_0_name; }
            set { item_0_name = value; }
        }

        public String Item_0_quantity
        {
            get { return item_0_quantity; }
            set { item_0_quantity = value; }
        }

        public String Item_0_sku
        {
            get { return item_0_sku; }
            set { item_0_sku = value; }
        }

        public String Item_0_unit_price
        {
            get { return item_0_unit_price; }
            set { item_0_unit_price = value; }
        }

        public String Line_item_count
        {
            get { return line_item_count; }
            set { line_item_count = value; }
        }

        public String Item_0_tax_amount
        {
            get { return item_0_tax_amount; }
            set { item_0_tax_amount = value; }
        }

        public String Payment_token
        {
            get { return payment_token; }
            set { payment_token = value; }
        }

        public String Recurring_amount
        {
            get { return recurring_amount; }
            set { recurring_amount = value; }
        }

        public String Recurring_automatic_renew
        {
            get { return recurring_automatic_renew; }
            set { recurring_automatic_renew = value; }
        }

        public String Recurring_frequency
        {
            get { return recurring_frequency; }
            set { recurring_frequency = value; }
        }

        public String Recurring_number_of_installments
        {
            get { return recurring_number_of_installments; }
            set { recurring_number_of_installments = value; }
        }

        public String Recurring_start_date
        {
            get { return recurring_start_date; }
            set { recurring_start_date = value; }
        }

        public String Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public String Transaction_type
        {
            get { return transaction_type; }
            set { transaction_type = value; }
        }

        public String Currency
        {
            get { return currency; }
            set { currency = value; }
        }

        public String Allow_payment_token_update
        {
            get { return allow_payment_token_update; }
            set { allow_payment_token_update = value; }
        }
    }

    /// <summary>
    /// Wraps the fields posted back by the gateway. Every read method looks up a key directly, so a
    /// missing key reaches the caller as KeyNotFoundException.
    /// </summary>
    public class CybersourceResponse
    {
        IDictionary<string, string> response;
		/// <summary>
		/// Passed to CybersourceSecurity.sign in authenticateResponse. Neither constructor sets it,
		/// so the caller assigns it.
		/// </summary>
		public CybersourceSecurity.INTENT intent;

        /// <summary>
        /// Holds the last key passed to authenticateResponse.
        /// </summary>
        public string SecretKey { get; set; }

        /// <summary>
        /// Stores the caller's dictionary object itself, so later changes the caller makes to it
        /// are seen here.
        /// </summary>
        public CybersourceResponse(IDictionary<String, String> response)
        {
            this.response = response;
        }

        /// <summary>
        /// Copies the values into a new Dictionary. A key with several values arrives as
        /// NameValueCollection's comma-joined string, and a null key makes Add throw.
        /// </summary>
        public CybersourceResponse(NameValueCollection response)
        {
            this.response = new Dictionary<string, string>();
            foreach (string key in response.AllKeys)
                this.response.Add(key,response[key]);
        }

        /// <summary>
        /// Parses reason_code as Int16, so "100" gives 100. Non-numeric text throws
        /// FormatException, values outside -32768..32767 throw OverflowException, and a missing key
        /// throws KeyNotFoundException.
        /// </summary>
        public int readReasonCode()
        {
            int reasonCode = 0;
            try
            {
                reasonCode = Int16.Parse(response["reason_code"]);
            }
            catch (Exception e)
            {
                throw e;
            }
            return reasonCode;
        }

        /// <summary>
        /// Exact, case-sensitive match on decision: "ACCEPT", "DECLINE" and "REVIEW" map to their
        /// statuses. "ERROR", any other text or null all map to CS_Transaction_ERROR. A missing
        /// decision key throws rather than returning ERROR.
        /// </summary>
        public CStransactionStatus readTransactionStatus()
        {
            String returnedDecision = "";
            try
            {
                returnedDecision = response["decision"];
            }
            catch (Exception e)
            {
                throw e;
            }
            CStransactionStatus status = CStransactionStatus.CS_Transaction_ERROR;
            switch (returnedDecision)
            {
                case "ACCEPT": status = CStransactionStatus.CS_Transaction_ACCEPT; break;
                case "DECLINE": status = CStransactionStatus.CS_Transaction_DECLINE; break;
                case "REVIEW": status = CStransactionStatus.CS_Transaction_REVIEW; break;
                case "ERROR": status = CStransactionStatus.CS_Transaction_ERROR; break;
                default: status = CStransactionStatus.CS_Transaction_ERROR; break;
            }
            return status;
        }

        /// <summary>
        /// Reads message from the dictionary passed in, not from the one this object wraps. A
        /// missing key throws.
        /// </summary>
        public string readMeassage(IDictionary<String, String> response)
        {
            String message = "";
            try
            {
                message = response["message"];
            }
            catch (Exception e)
            {
                throw e;
            }
            return message;
        }


        /// <summary>
        /// Turns each field into an item and serializes the array through XmlTools.ToXmlString. A
        /// field decision=ACCEPT becomes an item element with Key="decision" and value="ACCEPT", in
        /// the wrapped dictionary's enumeration order.
        /// </summary>
        public string serializeMessageToXML()
        {
          
           XmlSerializer xmldata  = new  XmlSerializer(typeof(item[]), new XmlRootAttribute() { ElementName = "items" });
         
          return   this.response.Select(kv => new item() { Key = kv.Key, value = kv.Value }).ToArray().ToXmlString();

        }
		
		/// <summary>
		/// Stores the key in SecretKey, then compares the received signature with
		/// CybersourceSecurity.sign run over the whole received map with intent. The comparison is
		/// ordinal and case-sensitive, and a response without a signature key throws instead of
		/// returning false.
		/// </summary>
		public bool authenticateResponse(String secretKey)
        {
            SecretKey = secretKey;
            String receivedSignature = "";
            try
            {
                receivedSignature = response["signature"];
            }
            catch (Exception e)
            {
                throw e;
            }
            return receivedSignature.Equals(CybersourceSecurity.sign(response, intent, SecretKey));
        }

        /// <summary>
        /// True only for the four codes listed. Each check below calls readReasonCode again, so a
        /// missing or unparsable reason_code throws from any of them.
        /// </summary>
        public Boolean shouldReAttemptTransaction()
        {
            int reasonCode = readReasonCode();
            if (reasonCode == 151 || reasonCode == 152 ||
                reasonCode == 236 || reasonCode == 240)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only for the five codes listed; any other parsed code gives false.
        /// </summary>
        public Boolean shouldTryDifferentPaymentMethod()
        {
            int reasonCode = readReasonCode();
            if (reasonCode == 204 || reasonCode == 210 || reasonCode == 211 ||
                reasonCode == 232 || reasonCode == 231)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True for exactly one reason code.
        /// </summary>
        public Boolean isPossibilityFraud()
        {
            int reasonCode = readReasonCode();
            if (reasonCode == 230)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only for the two codes listed.
        /// </summary>
        public Boolean shouldAuthenticateVerbally()
        {
            int reasonCode = readReasonCode();
            if ((reasonCode == 205 || reasonCode == 475))
            {
                return true;
            }
            return false;
        }
		
		
		
    }

    /// <summary>
    /// One returned field as an XML element, with Key and value written as attributes rather than
    /// as child elements.
    /// </summary>
    public class item
    {
        [XmlAttribute]
        public String Key;

        [XmlAttribute]
        public String value;
    }


    /// <summary>
    /// Extension methods that serialize an object with an XmlSerializer built for the static type T
    /// of the argument.
    /// </summary>
    public static class XmlTools
    {
        /// <summary>
        /// Writes into a StringWriter. Because StringWriter reports UTF-16, the XML declaration
        /// names utf-16 encoding even though the result is a string.
        /// </summary>
        public static string ToXmlString<T>(this T input)
        {
            using (var writer = new StringWriter())
            {
                input.ToXml(writer);
                return writer.ToString();
            }
        }
 
        /// <summary>
        /// Writes the XML to the given stream without closing it, so the caller keeps ownership of
        /// the stream.
        /// </summary>
        public static void ToXml<T>(this T objectToSerialize, Stream stream)
        {
			
            new XmlSerializer(typeof(T)).Serialize(stream, objectToSerialize);
        }
 
        public static void ToXml<T>(this T objectToSerialize, StringWriter writer)
        {
            new XmlSerializer(typeof(T)).Serialize(writer,objectToSerialize);
        }
    }
}
