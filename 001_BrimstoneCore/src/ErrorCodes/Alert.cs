/*
 * Wraps a MessageTable.ErrorCode in a reference type whose equality, hashing, ordering and text
 * all come from that one code. Equals, ==, GetHashCode and CompareTo all compare the code, so two
 * distinct instances with the same code count as equal. None is a shared NoAlert instance that
 * IsNullOrNone checks for along with null.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BrimstoneCore.ErrorCodes
{
    public class Alert : IComparable<Alert>
    {
        #region | Fields |

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly Alert None = new NoAlert();

        private readonly MessageTable.ErrorCode m_ErrorCode;

        #endregion | Fields |



        #region | Construction |

        protected Alert(MessageTable.ErrorCode errorCode)
        {
            m_ErrorCode = errorCode;
        }

        #endregion | Construction |



        #region | Methods |

        public static bool IsNullOrNone(Alert alert)
        {
            // Uses the overloaded ==, so any alert whose code equals None's code also counts as
            // none, not just that instance.
            return alert == null || alert == None;
        }

        public override string ToString()
        {
            // Turns the code into text through its registered type converter, in the current UI
            // culture.
            return TypeDescriptor.GetConverter(typeof(MessageTable.ErrorCode)).ConvertToString(null, System.Globalization.CultureInfo.CurrentUICulture, m_ErrorCode);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Alert other = obj as Alert;

            if ((System.Object)other == null)
            {
                return false;
            }

            return m_ErrorCode == other.m_ErrorCode;
        }

        public static bool operator ==(Alert left, Alert right)
        {
            // Also covers both operands being null, which returns true.
            if (Object.ReferenceEquals(left, right))
            {
                return true;
            }

            if (((object)left == null) || ((object)right == null))
            {
                return false;
            }

            return left.m_ErrorCode == right.m_ErrorCode;
        }

        public static bool operator !=(Alert left, Alert right)
        {
            return !(left == right);
        }

        public static bool operator <(Alert left, Alert right)
        {
            // A null left operand throws here, and CompareTo throws on a null right.
            return left.CompareTo(right) < 0;
        }

        public static bool operator >(Alert left, Alert right)
        {
            return left.CompareTo(right) > 0;
        }

        public override int GetHashCode()
        {
            return m_ErrorCode.GetHashCode();
        }

        public int CompareTo(Alert other)
        {
            // Reads other's field directly, so a null other throws rather than sorting first.
            return m_ErrorCode.CompareTo(other.m_ErrorCode);
        }

        public MessageTable.ErrorCode ErrorCode
        {
            get { return m_ErrorCode; }
        }

        #endregion | Methods |
    }
}
