/*
 * PDF project export reply holding RFI data, with a public setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class ExportPDFProjectResponse : ResponseBase
    {
        public RFIDataforPDF RFIforPDF { get; set; }
    }
}
