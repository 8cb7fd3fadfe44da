using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using Common.Logging;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// It can be applied to the enum itself, where it sets the default category, or to a single
    /// member, where it overrides that default.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class BackupRestoreCategoryAttribute : Attribute
    {
        /// <summary>
        /// constructor capturing the categorty for a enumeration attribute
        /// </summary>
        /// <param name="category"></param>
        public BackupRestoreCategoryAttribute(BackupRestoreResetCategory category)
        {
            Category = category;
        }

        public BackupRestoreResetCategory Category { get; private set; }

        /// <summary>
        /// finds if an inclusion list if available and fills in the given dictionary of enums and associated integer values
        /// </summary>
        /// <param name="enumType">enumation type to check for inclusions</param>
        /// <param name="category">category of inclusion to check for</param>
        /// <param name="keepList">if true is returned items are listed here</param>
        /// <returns>true if there is a list of inclusions of the given type defined</returns>
        public static bool HasInclusions(Type enumType, BackupRestoreResetCategory category,out IDictionary<Enum,int> keepList)
        {
            keepList = new Dictionary<Enum, int>();
            // get full category and enumerations list, then extract those which match criteria
            IDictionary<Enum, BackupRestoreResetCategory> fullList;
            GetCategories(enumType, out fullList);
            foreach (var kvi in fullList)
            {
                if (kvi.Value == category)
                {
                    // The value stored is the member's integer code; for example, FileNameList
                    // maps to 306.
                    keepList.Add(kvi.Key, Convert.ToInt32(kvi.Key, CultureInfo.CurrentCulture));
                }
            }
            // False means no member of the enum falls in the given category; keepList is still
            // set, just empty.
            return keepList.Count > 0;
        }

        /// <summary>
        /// gets the category of backup for a given enumeration type
        /// </summary>
        /// <param name="enumType">enumation type to get category for</param>
        /// <param name="fullList">enumation categories</param>
        public static void GetCategories(Type enumType, out IDictionary<Enum, BackupRestoreResetCategory> fullList)
        {
            fullList = new Dictionary<Enum, BackupRestoreResetCategory>();
            try
            {
                // default from enum if present, else None
                var defaultCat = BackupRestoreResetCategory.None;
                // The enum-level attribute supplies the category for members that have none of
                // their own.
                var tclosedattr = enumType.GetCustomAttributes(typeof(BackupRestoreCategoryAttribute), false);
                if (tclosedattr != null && tclosedattr.Length > 0)
                {
                    var attrib = (BackupRestoreCategoryAttribute)tclosedattr[0];
                    defaultCat = attrib.Category;
                }
                // go through all items in the passed in enum type
                foreach (var code in Enum.GetValues(enumType))
                {
                    var eType = enumType;
                    var mInfo = eType.GetMember(code.ToString());
                    var found = false;
                    if (mInfo != null && mInfo.Length > 0)
                    {
                        var tattr = mInfo[0].GetCustomAttributes(typeof(BackupRestoreCategoryAttribute), false);
                        if (tattr != null && tattr.Length > 0)
                        {
                            var attr = (BackupRestoreCategoryAttribute)tattr[0];
                            // Two members with the same value would make Add throw; the catch
                            // below then logs the error and returns the partial list.
                            fullList.Add((Enum)code, attr.Category);
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        // use enum default
                        fullList.Add((Enum)code, defaultCat);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so callers can receive an incomplete list.
                EngineeringLog.LogEvent(LogManager.Severity.Error, "BaseEncoder::GetCategories " + ex.Message);
            }
        }
    }

}
