#region Imports
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;
#endregion

namespace BrimstoneCore.Decoders
{
    /// <summary>
    /// Provides a means to get or set values associated with enumerations
    /// </summary>
    /// <typeparam name="T">Data type of the collection of values</typeparam>
    /// <remarks>
    /// <para>For example, Enumeration 'Furit" has members "Apples, Oranges, and Peaches"
    /// These values can be set and retrieved by:
    /// 
    /// MappedValueCollection[Furit.Apples] = '3';
    /// MappedValueCollection[Furit.Apples] = '2';
    /// MappedValueCollection[Furit.Apples] = '5';
    /// 
    /// or
    /// 
    /// numApples = MappedValueCollection[Furit.Apples];
    /// </para>
    /// </remarks>
    public class MappedValueCollection<T>
    {
        /// <summary>
        /// Dictionary that holds the mapped values
        /// </summary>
        /// <remarks>
        /// <para>
        /// The key is an Enum wich matches the incoming data, for example ... TypeA is an
        /// enumeration that simply identifies incoming data - EliminateData, TestUserDefinedArea,
        /// ContainerHeader
        /// </para>
        /// </remarks>
        Dictionary<Enum, T> m_dict = new Dictionary<Enum, T>();

        /// <summary>
        /// Constructs an instance of the 'MappedValueCollection' to wrap an collection of enumerations 'T'
        /// </summary>
        /// <param name="enumType">The type of an enumeration whose values are used to set or get values
        /// from the collection</param>
        /// <remarks>
        /// <para>
        /// This method checks to see if the type provided is an Enumeration.  If so, sets 'EnumerationType' to the passed 'enumType.
        /// Else an ArgumentException exception is thrown.
        /// </para>
        /// </remarks>
        public MappedValueCollection(Type enumType)
        {
            // A null enumType throws NullReferenceException here rather than ArgumentException.
            if(!enumType.IsEnum)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Type {0} provided is not an enumeration", enumType.ToString()));
            }
            // Fixed for the life of the collection; every indexer access is checked against this
            // exact type.
            EnumType = enumType;
        }

        /// <summary>
        /// The enumeration type whose members are the only keys this collection accepts.
        /// </summary>
        public Type EnumType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value in the collection
        /// </summary>
        /// <param name="index">Enumeration value that identifies the incoming data</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1043:UseIntegralOrStringArgumentForIndexers")]
        public T this[Enum index]
        {
            get
            {
                // Throws ArgumentException for a member of any other enumeration, even one with
                // the same underlying number.
                CheckEnum(index);
                // Throws KeyNotFoundException when the member was never set; use ContainsKey first
                // if it may be absent.
                return m_dict[index];
            }
            set
            {
                // A null index throws NullReferenceException from CheckEnum before the dictionary
                // is touched.
                CheckEnum(index);
                // Remove then Add makes the setter overwrite an existing entry instead of throwing
                // on a duplicate key.
                if (m_dict.ContainsKey(index))
                {
                    m_dict.Remove(index);
                }
                m_dict.Add(index, value);
            }
        }

        /// <summary>
        /// Determins if the collection contains an Enumeration 'index'
        /// </summary>
        /// <param name="index">Enumeration value to check for existance in the collection</param>
        /// <returns>True if the Enumeration exists in the collection, False otherwise</returns>
        public bool ContainsKey(Enum index)
        {
            // Unlike the indexer, this does not check the enumeration type, so a member of another
            // enumeration simply returns false.
            return m_dict.ContainsKey(index);
        }

        /// <summary>
        /// Gets a count of the number of Enumerations in the collection
        /// </summary>
        public int Count
        {
            get { return m_dict.Count; }
        }

        /// <summary>
        /// Gets an IEnumerable that lists all the enumerations in the collection
        /// </summary>
        public IEnumerable<Enum> Keys
        {
            get { return m_dict.Keys; }
        }

        #region Helpers

        /// <summary>
        /// Checks to see if the enumeration passed in matches the collection type
        /// </summary>
        /// <param name="e">Enumeration value</param>
        private void CheckEnum(Enum e)
        {
            // Compares the exact runtime type, so a boxed value of the right underlying number but
            // a different enumeration is rejected.
            Type t = e.GetType();
            if (t != EnumType)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Parameter {0} of type {1} is not the expected type of {2}", e.ToString(), t.ToString(), EnumType.ToString()));
            }
        }

        #region Static Helpers
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static MappedValueCollection<int> GetIntegerRange(KlvMessage msg, params Enum[] values)
        {
            MappedValueCollection<int> mapped = null;
            // The collection type is taken from the first value, so all values must share that
            // enumeration or the indexer throws. An empty values array throws
            // IndexOutOfRangeException here.
            Type tenum = values[0].GetType();
            mapped = new MappedValueCollection<int>(tenum);
            int iKey;
            foreach (Enum e in values)
            {
                // The enumeration member's number is used directly as the message key, so members
                // must be declared with their message key values.
                iKey = Convert.ToInt32(e, CultureInfo.InvariantCulture);
                if (msg.KeyExists(iKey))
                {
                    // A value listed twice is read twice and the later read overwrites the earlier
                    // one, so duplicates are harmless.
                    mapped[e] = msg.GetInt32(iKey);
                }
                else
                {
                    // All-or-nothing: one missing key aborts the whole read and no partial
                    // collection is returned.
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Message does not contain parmeter {0}", e.ToString()));
                }

            }
            return mapped;
        }

        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static MappedValueCollection<float> GetFloatRange(KlvMessage msg, params Enum[] values)
        {
            // Same rules as GetIntegerRange: the first value sets the type, and an empty array
            // throws.
            Type tenum = values[0].GetType();
            MappedValueCollection<float> mapped = new MappedValueCollection<float>(tenum);
            int iKey;
            foreach (Enum e in values)
            {
                iKey = Convert.ToInt32(e, CultureInfo.InvariantCulture);
                if (msg.KeyExists(iKey))
                {
                    // Fails on the first missing key; earlier reads are discarded with the
                    // collection.
                    mapped[e] = msg.GetFloat(iKey);
                }
                else
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Message does not contain parmeter {0}", e.ToString()));
                }

            }
            return mapped;
        }

        #endregion

        #endregion
    }
}
