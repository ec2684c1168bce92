/*
 * Serializable data carriers for a package, an account subscription, a package upgrade request and
 * product quantities; they only hold values, and PackageItem nests a Product, so serializing a
 * package carries its product figures along with it.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Holds the details of a package and its product
    /// </summary>
    [Serializable]
    public class PackageItem
    {
        public int PackageID { get; set; }
        public string ProductName { get; set; }
        public string ProductDesc { get; set; }
        public string UnitOfQty { get; set; }
        public int FreeQuantity { get; set; }
        /// <summary>
        /// DateTime is a value type, so an expiry that is never set reads as DateTime.MinValue, not
        /// null.
        /// </summary>
        public DateTime LicenseExpiryDate { get; set; }
        public string PackageName { get; set; }
        public int PackageType { get; set; }
        /// <summary>
        /// Null unless assigned; nothing here fills it from ProductName or the other fields above.
        /// </summary>
        public Product Product { get; set; }
        public int BusinessPackageID { get; set; }
    }

    /// <summary>
    /// Holds the subscription of an account
    /// </summary>
    [Serializable]
    public class Subscription
    {
        public int AccountSubscriptionID { get; set; }
        public int PWAccountID { get; set; }
        public int SubscriptionModel { get; set; }
        /// <summary>
        /// ActivatedDate and ActivateDate are separate auto-properties, so setting one leaves the
        /// other at its default.
        /// </summary>
        public DateTime ActivatedDate { get; set; }
        public DateTime ActivateDate { get; set; }
        public DateTime ExpiryDate { get; set; }
        public string Remarks { get; set; }
        public short ReminderIndex { get; set; }
        public string PaymentModes { get; set; }
        public short SelectedPaymentMode { get; set; }
        public PCModule PCModuleID { get; set; }
        public int CreateBy { get; set; }
        public DateTime CreateDate { get; set; }
        public int ModifyBy { get; set; }
        public DateTime ModifyDate { get; set; }
    }

    /// <summary>
    /// Holds a package upgrade request of an account
    /// </summary>
    [Serializable]
    public class PackageUpgrade
    {
        public int PWAccountID { get; set; }
        public int CurrentPackageID { get; set; }
        public int RequestedPackageID { get; set; }
        public bool IsApproved { get; set; }
        /// <summary>
        /// Not nullable, so a request that was never approved still holds DateTime.MinValue here;
        /// check IsApproved before reading it.
        /// </summary>
        public DateTime ApprovalDate { get; set; }
    }

    /// <summary>
    /// Holds the quantities of a product for an account
    /// </summary>
    [Serializable]
    public class Product
    {
        public int ProductID { get; set; }
        /// <summary>
        /// Qty (decimal) and QtyInBytes (double) are stored independently, as are the two available
        /// amounts below; nothing converts one to the other, so keep them in step when setting
        /// them.
        /// </summary>
        public decimal Qty { get; set; }
        public double QtyInBytes { get; set; }
        public DateTime ActivatedDate { get; set; }
        public DateTime ExpiryDate { get; set; }
        public decimal AvailableQty { get; set; }
        public double AvailableQtyInBytes { get; set; }
        public int PWAccountID { get; set; }
    }
}
