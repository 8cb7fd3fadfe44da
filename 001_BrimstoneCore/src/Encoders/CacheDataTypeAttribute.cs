using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using BrimstoneCore.Messaging;
using System.Reflection;
using Common.Logging;


namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// describes the type of data associatedwith the enumeration placed with this attribute
    /// </summary>
    public sealed class CacheDataTypeAttribute : Attribute
    {
        /// <summary>
        /// Records why an attribute carries no default value. GetDefaultValues treats Unknown as
        /// meaning a Value is expected.
        /// </summary>
        public enum ReasonForNoDefault
        {
            Unknown,
            SubItem,
            DoneInFunction,
            NotRequired,
        };

        public CacheDataTypeAttribute(Type type, ReasonForNoDefault reason)
        {
            DataType = type;
            Reason = reason;
        }

        public CacheDataTypeAttribute(Type type, string value)
        {
            DataType = type;
            // Strings are stored as UTF-16 bytes from Encoding.Unicode, which other readers must
            // decode the same way.
            Value = Encoding.Unicode.GetBytes(value);
        }

        public CacheDataTypeAttribute(Type type, Int32 value)
        {
            DataType = type;
            // BitConverter uses the machine's byte order, which on the platform's usual hardware
            // is little-endian, so an Int32 of 1 becomes 01 00 00 00.
            Value = BitConverter.GetBytes(value);
        }

        public CacheDataTypeAttribute(Type type, Int64 value)
        {
            DataType = type;
            Value = BitConverter.GetBytes(value);
        }

        public CacheDataTypeAttribute(Type type, float value)
        {
            DataType = type;
            Value = BitConverter.GetBytes(value);
        }

        public CacheDataTypeAttribute(Type type, bool value)
        {
            DataType = type;
            Value = BitConverter.GetBytes(value);
        }

        public CacheDataTypeAttribute(Type type, byte value)
        {
            DataType = type;
            // A byte is widened to short, so its default is two bytes long, not one.
            Value = BitConverter.GetBytes((short)value);
        }

        public CacheDataTypeAttribute(Type type, byte[] value)
        {
            DataType = type;
            Value = value;
        }

        public CacheDataTypeAttribute(Type type, KlvMessage value)
        {
            DataType = type;
            // A null message throws here, when the attribute is created through reflection.
            Value = value.PayloadToBytes();
        }

        /// <summary>
        /// type of data, use .Net types where known
        /// </summary>
        public Type DataType  { get; private set; }

        /// <summary>
        /// blocked off constructor to ensure type is mandatory
        /// </summary>
        private CacheDataTypeAttribute() { }

        /// <summary>
        /// reason there is no default value
        /// </summary>
        public ReasonForNoDefault Reason
        {
            get;
            private set;
        }

        /// <summary>
        /// default value in byte representation
        /// </summary>
        public byte[] Value
        {
            get;
            private set;
        }

        /// <summary>
        /// constructor for not a defaultable item where there is no reason
        /// </summary>
        /// <param name="type"></param>
        public CacheDataTypeAttribute(Type type)
        {
            DataType = type;
            Reason = ReasonForNoDefault.Unknown;
        }

        /// <summary>
        /// Get the defaults associatiered with the given enumeraiton type
        /// </summary>
        /// <param name="encoderEnumerationType"></param>
        /// <param name="types"></param>
        /// <param name="defaults"></param>
        /// <param name="reasons"></param>
        /// <param name="missing"></param>
        public static void GetDefaultValues(Type encoderEnumerationType, 
                                            out IDictionary<Enum, Type> types,
                                            out IDictionary<Enum, byte[]> defaults,
                                            out IDictionary<Enum, ReasonForNoDefault> reasons,
                                            out IList<Enum> missing)
        {
            types = new Dictionary<Enum, Type>();
            defaults = new Dictionary<Enum, byte[]>();
            reasons = new Dictionary<Enum, ReasonForNoDefault>();
            // missing stays null when every member is accounted for; callers must check for null,
            // not for an empty list.
            missing = null;

            foreach (Enum code in Enum.GetValues(encoderEnumerationType))
            {
                bool found = false;
                bool hasAttrib = false;
                Type eType = code.GetType();
                MemberInfo[] mInfo = eType.GetMember(code.ToString());
                if (mInfo != null && mInfo.Length > 0)
                {
                    // Only the first attribute is read. Members without the attribute still get an
                    // entry in types and are listed as missing.
                    object[] tattr = mInfo[0].GetCustomAttributes(typeof(CacheDataTypeAttribute), false);
                    if (tattr != null && tattr.Length > 0)
                    {
                        object f = tattr[0];
                        CacheDataTypeAttribute attr = (CacheDataTypeAttribute)f;
                        types.Add(code, attr.DataType);
                        hasAttrib = true;
                        // Unknown with a null Value counts as missing, even though the member has
                        // a type.
                        if (attr.Reason == ReasonForNoDefault.Unknown)
                        {
                            if (attr.Value != null)
                            {
                                found = true;
                                defaults.Add(code, attr.Value);
                            }
                        }
                        else
                        {
                            reasons.Add(code, attr.Reason);
                            found = true;
                        }
                    }
                }
                if (!found)
                {
                    if (missing == null)
                    {
                        missing = new List<Enum>();
                    }
                    missing.Add(code);
                }
                if (!hasAttrib)
                {
                    // Members without the attribute are given the type of Type.Missing as a
                    // placeholder.
                    types.Add(code, Type.Missing.GetType());
                }
            }
        }

        /// <summary>
        /// for the enum test if it has the cacheData attribute
        /// </summary>
        /// <param name="enumValue">enum value to test</param>
        /// <returns>true if the attribute is present, false if not</returns>
        public static bool ValidateHasAttribe(Enum enumValue)
        {
            bool isFound = false;
            Type eType = enumValue.GetType();
            // Aliased enum values share one name from ToString, so only that member's attributes
            // are checked.
            MemberInfo[] mInfo = eType.GetMember(enumValue.ToString());
            if (mInfo != null && mInfo.Length > 0)
            {
                object[] tattr = mInfo[0].GetCustomAttributes(typeof(CacheDataTypeAttribute), false);
                if (tattr != null && tattr.Length > 0)
                {
                    isFound = true;
                }
            }
            return isFound;
        }

        /// <summary>
        /// extract a type from the enum, returns null if not found
        /// </summary>
        /// <param name="enumValue">enum value to get attribute from</param>
        /// <returns>type value or null if not found</returns>
        public static Type TypeFromAttribute(Enum enumValue)
        {
            Type defaultType = null;
            Type eType = enumValue.GetType();
            MemberInfo[] mInfo = eType.GetMember(enumValue.ToString());
            if (mInfo != null && mInfo.Length > 0)
            {
                object[] tattr = mInfo[0].GetCustomAttributes(typeof(CacheDataTypeAttribute), false);
                if (tattr != null && tattr.Length > 0)
                {
                    defaultType = ((CacheDataTypeAttribute)tattr[0]).DataType;
                }
            }
            return defaultType;
        }
    };
}
