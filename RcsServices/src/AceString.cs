using System;
using System.Linq;
using System.Text;

namespace RcsServices
{
    /// <summary>
    /// Used to construct a valid ADSI lookup SDDL-format DACL string with WMI security constants
    /// </summary>
    public class AceString
    {
        #region WMI Namespace Security Constants

        /// <summary>
        /// The user can get the local namespace security
        /// </summary>
        public const uint ENABLE = 0x01;

        /// <summary>
        /// The user has execute permission for methods on the provider.
        /// </summary>
        public const uint METHOD_EXECUTE = 0x02;

        /// <summary>
        /// Specifies that the user has permissions for full write to the repository.
        /// </summary>
        public const uint FULL_WRITE_REP = 0x04;

        /// <summary>
        /// Specifies that the user has permission to perform create, update, and delete operations on the static instance of the associated provider.
        /// </summary>
        public const uint PARTIAL_WRITE_REP = 0x08;

        /// <summary>
        /// Specifies that the user is allowed to write to the associated provider.
        /// </summary>
        public const uint WRITE_PROVIDER = 0x10;

        /// <summary>
        /// Specifies that the user has remote access to the resource.
        /// </summary>
        public const uint REMOTE_ACCESS = 0x20;

        /// <summary>
        /// Read state of namespace security
        /// </summary>
        public const uint READ_CONTROL = 0x40;

        /// <summary>
        /// Can edit rights for the given namespace
        /// </summary>
        public const uint WRITE_DAC = 0x80;
        #endregion



        #region Fields

        StringBuilder _aceBuilder;
        StringBuilder _securityRightsBuilder;
        string _trustee;
        bool _recurseThroughSubcontainers;
        bool _allowAccess;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="trustee">Trustee for the created ACE</param>
        /// <param name="allowAccess">Whether to allow or deny access</param>
        /// <param name="recurseThroughSubContainers">Whether the permissions should recurse through subcontainers</param>
        public AceString(string trustee,
                         bool allowAccess,
                         bool recurseThroughSubContainers)
        {

            _aceBuilder = new StringBuilder();
            _securityRightsBuilder = new StringBuilder();

            _recurseThroughSubcontainers = recurseThroughSubContainers;
            _allowAccess = allowAccess;
            _trustee = trustee;
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Function to build a complete ace string for the given security rights
        /// </summary>
        /// <param name="securityRights">the security rights to create the complete ace string for</param>
        /// <returns>complete ace string for the given security rights</returns>
        public string BuildAceForGivenSecurityRights(uint securityRights)
        {
            // Only these eight bits are looked at; other bits are ignored, and a value with none
            // of them makes AddSecurityRights throw.
            if ((( ENABLE ) & securityRights) > 0)
            {
                BuildAceFromWmiSecurity(ENABLE);
            }
            if (((METHOD_EXECUTE) & securityRights) > 0)
            {
                BuildAceFromWmiSecurity(METHOD_EXECUTE);
            }
            if (((FULL_WRITE_REP) & securityRights) > 0)
            {
                BuildAceFromWmiSecurity(FULL_WRITE_REP);
            }
            if (((PARTIAL_WRITE_REP) & securityRights) > 0)
            {
                BuildAceFromWmiSecurity(PARTIAL_WRITE_REP);
            }
            if (((WRITE_PROVIDER) & securityRights) > 0)
            {
                BuildAceFromWmiSecurity(WRITE_PROVIDER);
            }
            if (((REMOTE_ACCESS) & securityRights) > 0)
            {
                BuildAceFromWmiSecurity(REMOTE_ACCESS);
            }
            if (( READ_CONTROL & securityRights) > 0)
            {
                BuildAceFromWmiSecurity(READ_CONTROL);
            }
            if (( WRITE_DAC & securityRights) > 0)
            {
                BuildAceFromWmiSecurity(WRITE_DAC);
            }

            return GenerateFinalAceString();
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Function to add trustee part to ace string
        /// </summary>
        void AddTrustee()
        {
            if (String.IsNullOrEmpty(_trustee))
            {
                throw new Exception("Failed to build ACE due to empty trustee");
            }

            _aceBuilder.Append(_trustee);
        }

        /// <summary>
        /// Function to add object guid and inherit
        /// </summary>
        void AddObjectGuidAndInherit()
        {
            // These two empty GUID fields, after the rights' own ";", produce the ";;;" that
            // FindUserSid searches for.
            _aceBuilder.Append(";;");
        }

        /// <summary>
        /// Function to add security rights to ace string
        /// </summary>
        void AddSecurityRights()
        {
            if (_securityRightsBuilder.Length == 0)
            {
                throw new Exception("Failed to build ACE due to empty security rights");
            }

            _aceBuilder.Append(_securityRightsBuilder?.ToString() + ";");
        }

        /// <summary>
        /// Function to add recurse option to ace string
        /// </summary>
        void AddRecurseThroughSubContainers()
        {
            if (_recurseThroughSubcontainers)
            {
                // "CI" is container inherit; without it the flags field stays empty.
                _aceBuilder.Append("CI;");
            }
            else
            {
                _aceBuilder.Append(";");
            }
        }

        /// <summary>
        /// Function to add allow access option to ace string
        /// </summary>
        void AddAllowAccess()
        {
            if (_allowAccess)
            {
                _aceBuilder.Append("A;");
            }
            else
            {
                _aceBuilder.Append("D;");
            }

        }

        /// <summary>
        /// Function to build ade portion of security rights to append
        /// </summary>
        /// <param name="wmiSecurity">the associated value of ade portion of the security right being constructed</param>
        void BuildAceFromWmiSecurity(uint wmiSecurity)
        {
            // Each SDDL code has the same bit value as the WMI right: CC 0x1, DC 0x2, LC 0x4, SW
            // 0x8, RP 0x10, WP 0x20. RC and WD are the standard read-control and write-DAC codes;
            // this class's own 0x40 and 0x80 are only selection flags.
            switch (wmiSecurity)
            {
                case REMOTE_ACCESS:
                    {
                        AppendToAce("WP");
                        break;
                    }
                case METHOD_EXECUTE:
                    {
                        AppendToAce("DC");
                        break; ;
                    }
                // Full write also emits the partial-write and provider-write codes.
                case FULL_WRITE_REP:
                    {
                        AppendToAce("LC");
                        AppendToAce("SW");
                        AppendToAce("RP");
                        break;
                    }
                case PARTIAL_WRITE_REP:
                    {
                        AppendToAce("SW");
                        break;
                    }
                case WRITE_PROVIDER:
                    {
                        AppendToAce("RP");
                        break;
                    }
                case ENABLE:
                    {
                        AppendToAce("CC");
                        break;
                    }
                case READ_CONTROL:
                    {
                        AppendToAce("RC");
                        break;
                    }
                case WRITE_DAC:
                    {
                        AppendToAce("WD");
                        break;
                    }
                default:
                    {
                        throw new Exception("Unknown WMI security constant used: " + wmiSecurity.ToString());
                    }
            }
        }

        /// <summary>
        /// Function to append to security rights builder
        /// </summary>
        /// <param name="appendValue">the value to append to securitty rights builder</param>
        void AppendToAce(string appendValue)
        {
            // Skips codes already present, so overlapping rights such as full and partial write
            // yield "SW" only once.
            if (StringDoesNotAlreadyContainValue(_securityRightsBuilder, appendValue))
            {
                _securityRightsBuilder.Append(appendValue);
            }
           
        }

        /// <summary>
        /// Function check if value to be appended already exists
        /// </summary>
        /// <param name="stringBuilder">The string to check</param>
        /// <param name="appendValue">the value to append to securitty rights builder</param>
        /// <returns>true if the value is not yet present, else false</returns>
        bool StringDoesNotAlreadyContainValue(StringBuilder stringBuilder, string appendValue)
        {
            return stringBuilder.ToString().IndexOf(appendValue) == -1;
        }
        
        /// <summary>
        /// Function to Generate the Final Ace String from the different portions constructed till now
        /// </summary>
        /// <returns>the ace string for the given user, access rights</returns>
        string GenerateFinalAceString()
        {

            //****************** 
            //FORMAT OF AN ACE STRING
            //ALLOW/DENY;FLAGS;RIGHTS;;;TRUSTEE
            //******************
            AddAllowAccess();
            // Fields follow SDDL ACE order: type;flags;rights;object GUID;inherited object
            // GUID;trustee. The rights used by GetAllowOrDenyAccessSDDL give
            // "A;;CCDCLCSWRPWPRC;;;" followed by the SID.
            AddRecurseThroughSubContainers();
            AddSecurityRights();
            AddObjectGuidAndInherit();
            AddTrustee();

            // The builders are never reset, so each instance produces one usable ACE; a second
            // call appends to the first.
            return _aceBuilder.ToString();
        }

        #endregion
    }
}
