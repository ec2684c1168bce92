/*
 * Adds a string extension that shortens long text for display.
 */
using System;

namespace JaldeRio.WebApi.sdk.Extension
{
    public static class ExtensionClass
    {
        public static string FitToSpace(this string DataValue, int len)
        {
            try
            {
                // Example: "Blueprint" with len 5 gives "Bluep ..."; null input or a negative len
                // is caught and the value returns unchanged.
                if (DataValue.Length > len)
                {
                    DataValue = DataValue.Substring(0, len) + " ...";
                }
            }
            catch (Exception)
            {

            }
            return DataValue;
        }
        
    }
}
