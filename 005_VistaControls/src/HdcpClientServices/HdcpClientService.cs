using System;
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Vista.Controls.HdcpClientServices
{
    /// <summary>The kind of board that HDCP keys are requested for: receiver (input) or transmitter (output).</summary>
    [Serializable]
    [XmlType(Namespace = "http://cynenia.net/")]
    public enum BoardType
    {
        Rx,
        Tx,
    }

    /// <summary>
    /// Client of the production HDCP key web service (SOAP, namespace http://cynenia.net/, the
    /// one HdcpKeyCollection belongs to): RequestHdcpKeys hands back the pre-encrypted keys for a
    /// board's serial number, which HALCricket.ProgramHDCPKeys writes to the board. The service
    /// sits on the manufacturer's production network; its address is the HdcpClientServiceUrl
    /// application setting of the program's .config. Without it a request throws
    /// InvalidOperationException, which the Hardware Explorer reports as keys it could not get.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "HdcpClientServiceSoap", Namespace = "http://cynenia.net/")]
    public class HdcpClientService : SoapHttpClientProtocol
    {
        public const string UrlSetting = "HdcpClientServiceUrl";

        public HdcpClientService()
        {
            string url = null;
            try
            {
                url = ConfigurationManager.AppSettings[UrlSetting];
            }
            catch (ConfigurationErrorsException)
            {
            }
            if (!string.IsNullOrEmpty(url))
            {
                Url = url;
            }
        }

        /// <summary>The pre-encrypted HDCP keys for the board of that type and serial number.</summary>
        [SoapDocumentMethod("http://cynenia.net/RequestHdcpKeys", RequestNamespace = "http://cynenia.net/",
            ResponseNamespace = "http://cynenia.net/", Use = System.Web.Services.Description.SoapBindingUse.Literal,
            ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArrayItem(DataType = "base64Binary")]
        public byte[][] RequestHdcpKeys(BoardType type, string serialNumber)
        {
            if (string.IsNullOrEmpty(Url))
            {
                throw new InvalidOperationException("No HDCP key service address: set the " + UrlSetting + " application setting.");
            }
            object[] results = Invoke("RequestHdcpKeys", new object[] { type, serialNumber });
            return (byte[][])results[0];
        }
    }
}
