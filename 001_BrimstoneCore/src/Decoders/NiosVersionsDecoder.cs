/*
 * Reads firmware and software version strings from a message, working on the copy made in the
 * constructor rather than on the caller's message. Every public accessor passes one
 * NiosVersionsEncoder attribute to GetVersion. GetVersion returns null when that attribute is
 * absent and the attribute's ASCII text otherwise. Unlike the other decoders it does not derive
 * from BaseDecoder and supplies no object key.
 */
using System;
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;

namespace BrimstoneCore.Decoders
{
    public class NiosVersionsDecoder
    {
        private KlvMessage m_message;

        public NiosVersionsDecoder(KlvMessage msg)
        {
            // A null msg throws NullReferenceException here, at construction, rather than on the
            // first version read.
            m_message = msg.Copy();
        }

        public String BootLoaderVersion()
        {
            return GetVersion(NiosVersionsEncoder.AttributeNames.VersionBootLoader);
        }

        public String HWFactoryImageVersion()
        {
            return GetVersion(NiosVersionsEncoder.AttributeNames.VersionHWFactoryImage);
        }

        public String HWProductionImageVersion()
        {
            return GetVersion(NiosVersionsEncoder.AttributeNames.VersionHWProductionImage);
        }

        public String SWFactoryImageVersion()
        {
            return GetVersion(NiosVersionsEncoder.AttributeNames.VersionSWFactoryImage);
        }

        public String SWProductionImageVersion()
        {
            return GetVersion(NiosVersionsEncoder.AttributeNames.VersionSWProductionImage);
        }

        public String LVDSImageVersion()
        {
            return GetVersion(NiosVersionsEncoder.AttributeNames.VersionLVDSImage);
        }

        public String VIImageVersion()
        {
            return GetVersion(NiosVersionsEncoder.AttributeNames.VersionVIImage);
        }

        public String CPLDImageVersion()
        {
            return GetVersion(NiosVersionsEncoder.AttributeNames.VersionCPLDImage);
        }

        public String RouterKernelVersion()
        {
            return GetVersion(NiosVersionsEncoder.AttributeNames.VersionRouterKernel);
        }

        public String RouterBootLoaderVersion()
        {
            return GetVersion(NiosVersionsEncoder.AttributeNames.VersionRouterBootLoader);
        }

        public String RouterSysfsVersion()
        {
            return GetVersion(NiosVersionsEncoder.AttributeNames.VersionRouterSysfs);
        }

        public String HwImageActiveVersion()
        {
            return GetVersion(NiosVersionsEncoder.AttributeNames.VersionHWImageActive);
        }

        private string GetVersion(NiosVersionsEncoder.AttributeNames attr) 
        {
            string result = null;
            // Checking presence first turns an absent attribute into null instead of passing it to
            // GetAsciiString, so callers can test for null to detect a missing version.
            if (m_message.KeyExists(attr))
            {
                result = m_message.GetAsciiString(attr);
            }
            return result;
        }

        public string SWOption3gicImageVersion() {
            return GetVersion(NiosVersionsEncoder.AttributeNames.Version3gicImage);
        }

        public string SWOptionThicImageVersion()
        {
            return GetVersion(NiosVersionsEncoder.AttributeNames.VersionThicImage);
        }
    }
}
