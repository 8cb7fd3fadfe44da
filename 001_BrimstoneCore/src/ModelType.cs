/*
 * Turns a sub-model number or a ballast identifier into a projector model, then derives the
 * family, ballast, numeric code, model number and a device-type value from that one stored model.
 * Both constructors reduce their input to m_Model, and every property and operator reads only that
 * field. Two ModelType values built from different inputs are therefore equal whenever they
 * resolve to the same model. Unrecognised inputs resolve to ProjectorModel.Unknown, which each
 * derived member handles in its own way.
 */
using System;

namespace BrimstoneCore
{
    /// <summary>
    /// Merge ballast and model into one structure for display and forcing in IQ
    /// </summary>
    public struct ModelType
    {
        public const int DeviceID = 46;
        /// <summary>
        /// The only state in the struct; a constructor sets it once and every member reads it, so a
        /// value never changes after construction.
        /// </summary>
        private ProjectorModel m_Model;

        /// <summary>
        /// Recognises sub-model numbers 0 through 12 and 20 or 21; the gap 13 to 19, negative
        /// numbers and larger numbers all give Unknown. For example, 3 gives CP4210 and 20 gives
        /// D4K35.
        /// </summary>
        public ModelType(int subModelID)
        {
            switch (subModelID)
            {
                case 0:
                    m_Model = ProjectorModel.CP2210;    // Note, the old Model10 is gone completely
                    break;
                case 1:
                    m_Model = ProjectorModel.CP2220;
                    break;
                case 2:
                    m_Model = ProjectorModel.CP2230;
                    break;
                case 3:
                    m_Model = ProjectorModel.CP4210;
                    break;
                case 4:
                    m_Model = ProjectorModel.CP4220;
                    break;
                case 5:
                    m_Model = ProjectorModel.CP4230;
                    break;
                case 6:
                    m_Model = ProjectorModel.CP2208;
                    break;
                case 7:
                    m_Model = ProjectorModel.CP2209;
                    break;
                case 8:
                    m_Model = ProjectorModel.CP4260;
                    break;
                case 9:
                    m_Model = ProjectorModel.CP2220U;
                    break;
                case 10:
                    m_Model = ProjectorModel.CP2230U;
                    break;
                case 11:
                    m_Model = ProjectorModel.CP2215;
                    break;
                case 12:
                    m_Model = ProjectorModel.CP4215;
                    break;
                case 20:
                    m_Model = ProjectorModel.D4K35;
                    break;
                case 21:
                    m_Model = ProjectorModel.D4K25;
                    break;
                default:
                    m_Model = ProjectorModel.Unknown;
                    break;
            }
        }

        /// <summary>
        /// Recognises only five ballasts, and each maps to a model whose Ballast property returns
        /// the same ballast again. For example, Ushio2300 gives CP2208, and CP2208.Ballast is
        /// Ushio2300. Any other ballast value gives Unknown.
        /// </summary>
        public ModelType(ProjectorBallast ballastID)
        {
            switch (ballastID)
            {
                case ProjectorBallast.Model10:
                    m_Model = ProjectorModel.CP2210;
                    break;
                case ProjectorBallast.Model20:
                    m_Model = ProjectorModel.CP2220;
                    break;
                case ProjectorBallast.Model30:
                    m_Model = ProjectorModel.CP2230;
                    break;
                case ProjectorBallast.Ushio2300:
                    m_Model = ProjectorModel.CP2208;
                    break;
                case ProjectorBallast.Eltec:
                    m_Model = ProjectorModel.CP4260;
                    break;
                default:
                    m_Model = ProjectorModel.Unknown;
                    break;
            }
        }

        /// <summary>
        /// Known models return their enum value unchanged, while Unknown returns 0 whatever its
        /// underlying enum value is, so callers see 0 for an unrecognised input.
        /// </summary>
        public int ToInt32()
        {
            switch (m_Model)
            {
                case ProjectorModel.CP2210:
                case ProjectorModel.CP2220:
                case ProjectorModel.CP2230:
                case ProjectorModel.CP4210:
                case ProjectorModel.CP4220:
                case ProjectorModel.CP4230:
                case ProjectorModel.CP2208:
                case ProjectorModel.CP2209:
                case ProjectorModel.CP4260:
                case ProjectorModel.CP2220U:
                case ProjectorModel.CP2230U:
                case ProjectorModel.CP2215:
                case ProjectorModel.CP4215:
                case ProjectorModel.D4K35:
                case ProjectorModel.D4K25:
                    return (int)m_Model;
                case ProjectorModel.Unknown:
                    return 0;
                default:
                    return (int)m_Model;
            }
        }

        /// <summary>
        /// Explicit cast that goes through ToInt32, so it keeps the rule that Unknown converts to 0
        /// rather than to its raw enum value.
        /// </summary>
        public static explicit operator int(ModelType modelType)
        {
            return modelType.ToInt32();
        }

        public ProjectorModel Projector
        {
            get
            {
                return m_Model;
            }
        }

        /// <summary>
        /// The U variants and both D4K models fall into CP4K alongside the CP42xx models, while
        /// CP2215 stays in CP2K; Unknown or any unlisted model gives Unknown.
        /// </summary>
        public ProjectorFamily Family
        {
            get
            {
                switch (m_Model)
                {
                    case ProjectorModel.CP2210:
                    case ProjectorModel.CP2220:
                    case ProjectorModel.CP2230:
                    case ProjectorModel.CP2208:
                    case ProjectorModel.CP2209:
                    case ProjectorModel.CP2215:
                        return ProjectorFamily.CP2K;

                    case ProjectorModel.CP4210:
                    case ProjectorModel.CP4220:
                    case ProjectorModel.CP4230:
                    case ProjectorModel.CP4260:
                    case ProjectorModel.CP2220U:
                    case ProjectorModel.CP2230U:
                    case ProjectorModel.CP4215:
                    case ProjectorModel.D4K35:
                    case ProjectorModel.D4K25:
                        return ProjectorFamily.CP4K;

                    case ProjectorModel.Unknown:
                    default:
                        return ProjectorFamily.Unknown;
                }
            }
        }

        /// <summary>
        /// Unknown, and any model not listed here, returns Model10 rather than an unknown value.
        /// Because of this, the property alone cannot tell an unrecognised model apart from CP2210
        /// or CP4210.
        /// </summary>
        public ProjectorBallast Ballast
        {
            get
            {
                switch (m_Model)
                {
                    case ProjectorModel.CP2210:
                    case ProjectorModel.CP4210:
                        return ProjectorBallast.Model10;
                    case ProjectorModel.CP2220:
                    case ProjectorModel.CP2220U:
                    case ProjectorModel.CP4220:
                    case ProjectorModel.D4K25:
                        return ProjectorBallast.Model20;
                    case ProjectorModel.CP2230:
                    case ProjectorModel.CP2230U:
                    case ProjectorModel.CP4230:
                    case ProjectorModel.D4K35:
                        return ProjectorBallast.Model30;
                    case ProjectorModel.CP2208:
                    case ProjectorModel.CP2209:
                    case ProjectorModel.CP2215:
                    case ProjectorModel.CP4215:
                        return ProjectorBallast.Ushio2300;
                    case ProjectorModel.CP4260:
                        return ProjectorBallast.Eltec;
                    default:
                        return ProjectorBallast.Model10; // should not reach here
                }
            }
        }

        /// <summary>
        /// Adds 4600 to ToInt32, so an Unknown model yields exactly 4600, and each known model
        /// yields 4600 plus its enum value.
        /// </summary>
        public int BonjourDevType
        {
            get
            {
                return 4600 + ToInt32();
            }
        }

        /// <summary>
        /// A boxed ModelType compares by model alone, which matches == and GetHashCode. Any other
        /// non-null object falls through to ValueType.Equals, which returns false for a different
        /// type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj is ModelType)
            {
                return (this.m_Model == ((ModelType)obj).m_Model);
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Compares only the stored models, so a value built from sub-model 0 equals one built from
        /// ProjectorBallast.Model10, because both hold CP2210.
        /// </summary>
        public static bool operator ==(ModelType left, ModelType right)
        {
            return (left.m_Model == right.m_Model);
        }

        public static bool operator !=(ModelType left, ModelType right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Uses the model's enum value, so values that are equal under Equals or == always share a
        /// hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)m_Model;
        }

        /// <summary>
        /// Returns the enum member name, for example "CP4210" for sub-model 3, or "Unknown" for an
        /// unrecognised input.
        /// </summary>
        public override string ToString()
        {
            return m_Model.ToString();
        }

        /// <summary>
        /// Returns the numeric part of a model type as an integer, for example CP2210 would return 2210
        /// </summary>
        public int ModelNumber
        {
            get
            {
                // Starts at 0 so that Unknown, and any model not named in the cases below, returns
                // 0.
                int model = 0;
                switch (m_Model)
                {
                    case ProjectorModel.CP2208:
                        model = 2208;
                        break;

                    case ProjectorModel.CP2209:
                        model = 2209;
                        break;

                    // Variant models report the number of the model they share a case with. CP2215
                    // reports 2210, CP4215, CP2220U and D4K25 report 4220, and CP2230U and D4K35
                    // report 4230.
                    case ProjectorModel.CP2210:
                    case ProjectorModel.CP2215:
                        model = 2210;
                        break;

                    case ProjectorModel.CP2220:
                        model = 2220;
                        break;

                    case ProjectorModel.CP2230:
                        model = 2230;
                        break;

                    case ProjectorModel.CP4210:
                        model = 4210;
                        break;

                    case ProjectorModel.CP4220:
                    case ProjectorModel.CP2220U:
                    case ProjectorModel.CP4215:
                    case ProjectorModel.D4K25:
                        model = 4220;
                        break;

                    case ProjectorModel.CP4230:
                    case ProjectorModel.CP2230U:
                    case ProjectorModel.D4K35:
                        model = 4230;
                        break;

                    case ProjectorModel.CP4260:
                        model = 4260;
                        break;
                }

                return model;
            }
        }
    }
}
