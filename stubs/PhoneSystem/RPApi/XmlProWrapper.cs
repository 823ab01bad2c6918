// Stands in for RPApi's XmlProWrapper, the client of the PBX's XML interface: plain XML over HTTP,
// GET /user?name=… gives a UcUserSetting, GET /server the Shared Services server (UcGeneralSettings).
using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using TorvoTix.UdpEvent;

namespace RPApi
{
    public enum UcLicenseLevel
    {
        None,
    }

    /// <summary>A UC user as the PBX knows it.</summary>
    public class UcUserSetting
    {
        public string UserID { get; set; }
        public string Password { get; set; }
        public UcLicenseLevel LicenseLevel { get; set; }
        public string DesksetExt { get; set; }
    }

    /// <summary>Where the Shared Services server is.</summary>
    public class UcGeneralSettings
    {
        public string ServerIP { get; set; }
        public string ServerName { get; set; }
        public int ServerPort { get; set; }
    }

    public class XmlProWrapper
    {
        private readonly string baseUrl;

        public XmlProWrapper(string pbxAddress, int xmlPort)
        {
            baseUrl = string.Format("http://{0}:{1}/", pbxAddress, xmlPort);
        }

        /// <summary>null when the PBX does not know the user or cannot be reached.</summary>
        public UcUserSetting FindUser(string userName)
        {
            return Get<UcUserSetting>("user?name=" + Uri.EscapeDataString(userName ?? string.Empty));
        }

        /// <summary>null when the PBX cannot be reached.</summary>
        public UcGeneralSettings GetServerSettings()
        {
            return Get<UcGeneralSettings>("server");
        }

        private T Get<T>(string query) where T : class
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(baseUrl + query);
                req.Proxy = null;
                req.Timeout = 5000;
                using (WebResponse resp = req.GetResponse())
                using (Stream s = resp.GetResponseStream())
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(s);
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("XmlProWrapper {0}{1}: {2}", baseUrl, query, e.Message);
                return null;
            }
        }
    }
}
