/*
 * Builds the Tasking-namespace options XML. OptionsXml holds device data, an optional GPS fix and
 * tasking request extras, each a child element whose values are attributes. The With extension
 * methods fill an instance in place and return it, so calls chain. WithDeviceData must run before
 * WithPrimaryLoginName and WithDeviceCompatibilityVersion, which write into DeviceData and throw
 * NullReferenceException while it is null.
 */
using System;
using System.Xml.Serialization;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.Providers;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Model
{
    [XmlType(Namespace = "http://www.vendor.example/Tasking", AnonymousType = true)]
    [XmlRoot(Namespace = "http://www.vendor.example/Tasking", IsNullable = false)]
    public class OptionsXml
    {
        public OptionsXmlDeviceData DeviceData { get; set; }

        public OptionsXmlGps Gps { get; set; }

        public OptionsXmlRequestTaskingExtras RequestTaskingExtras { get; set; }
    }

    public static class OptionsXmlExtensions
    {
        /// <summary>
        /// Replaces DeviceData with a new object, so a primary login name or compatibility version
        /// set before this call is lost. Responses counts the tasking responses whose TaskXmlId is
        /// Guid.Empty, and OS is sent as the enum's name.
        /// </summary>
        public static OptionsXml WithDeviceData(this OptionsXml optionsXml, IClientDevice clientDevice, ITaskingResponseService taskingResponseService)
        {
            optionsXml.DeviceData = new OptionsXmlDeviceData
            {
                Model = clientDevice.Model,
                PlatformVersion = clientDevice.PlatformVersion,
                SoftwareVersion = clientDevice.PlatformSoftwareVersion,
                AppVersion = clientDevice.ApplicationVersion,
                Responses = taskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty),
                PushNotificationId = clientDevice.PushRegistrationId,
                OS = clientDevice.OS.ToString(),
                AppIdentifier = clientDevice.ApplicationIdentifier
            };

            return optionsXml;
        }

        public static OptionsXml WithGps(this OptionsXml optionsXml, IExtendedGeoLocationProvider geoLocationProvider)
        {
            // Without a fix, Gps is left as it was, which is null on a new instance, and
            // XmlSerializer then writes no Gps element.
            if (geoLocationProvider.IsFixed)
            {
                optionsXml.Gps = new OptionsXmlGps
                {
                    Lat = geoLocationProvider.Latitude, 
                    Long = geoLocationProvider.Longitude,
                    Time = geoLocationProvider.Timestamp.DateTime
                };
            }

            return optionsXml;
        }

        public static OptionsXml WithPrimaryLoginName(this OptionsXml optionsXml, IConfigurationService configurationService)
        {
            // The primary login name is sent only for a secondary logon. Otherwise the attribute
            // stays null and XmlSerializer leaves it out.
            if (configurationService.IsSecondaryLogon)
            {
                optionsXml.DeviceData.PrimaryLoginName = configurationService.PrimaryLoginName;
            }

            return optionsXml;
        }

        public static OptionsXml WithRequestTaskingExtras(this OptionsXml optionsXml, Guid? rosterXmlId, ActionToPerformType actionToPerform)
        {
            // A null roster id becomes Guid.Empty, so the RosterXmlId attribute is always written.
            optionsXml.RequestTaskingExtras = new OptionsXmlRequestTaskingExtras
            {
                RosterXmlId = rosterXmlId ?? Guid.Empty,
                ActionToPerform = actionToPerform
            };

            return optionsXml;
        }

        public static OptionsXml WithDeviceCompatibilityVersion(this OptionsXml optionsXml, int deviceCompatibilityVersion)
        {
            // Needs WithDeviceData first; without it this line throws.
            optionsXml.DeviceData.DeviceCompatibilityVersion = deviceCompatibilityVersion;

            return optionsXml;
        }
    }

    /// <summary>
    /// Int attributes are always written, as 0 when unset, while null strings are left out.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class OptionsXmlDeviceData
    {
        [XmlAttribute]
        public string Model { get; set; }

        [XmlAttribute]
        public string PlatformVersion { get; set; }

        [XmlAttribute]
        public string SoftwareVersion { get; set; }

        [XmlAttribute]
        public string AppVersion { get; set; }

        [XmlAttribute]
        public int Responses { get; set; }

        [XmlAttribute]
        public string PushNotificationId { get; set; }

        [XmlAttribute]
        public string PrimaryLoginName { get; set; }

        [XmlAttribute]
        public int DeviceCompatibilityVersion { get; set; }

        [XmlAttribute]
        public string OS { get; set; }

        [XmlAttribute]
        public int AppIdentifier { get; set; }
    }

    /// <summary>
    /// Filled only by WithGps, and only when the provider has a fix.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class OptionsXmlGps
    {
        [XmlAttribute]
        public double Lat { get; set; }

        [XmlAttribute]
        public double Long { get; set; }

        [XmlAttribute]
        public DateTime Time { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class OptionsXmlRequestTaskingExtras
    {
        [XmlAttribute]
        public Guid RosterXmlId { get; set; }

        [XmlAttribute]
        public ActionToPerformType ActionToPerform { get; set; }
    }
}
