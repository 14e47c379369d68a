using ZENTAVEX.Models.Enums;

namespace ZENTAVEX.Models
{
    /// <summary>
    /// Carries the caller's context for a request; its values are copied into customer logging as
    /// additional data by ToAdditionalData. Every member except BrimelinProvider defaults to null, so a
    /// missing value is logged as null rather than as false or an empty string.
    /// </summary>
    public class AuditInformation
    {
        /// <summary>
        /// This will be the version of the web app from the web.config file of the application
        /// </summary>
        public string? AppVersion { get; set; } = null;

        /// <summary>
        /// This is the identifier of the CSR if this is a CSR request, will be null otherwise
        /// </summary>
        public string? CsrId { get; set; } = null;

        /// <summary>
        /// If this is a request from a CSR user
        /// </summary>
        public bool? IsCSR { get; set; } = null;

        /// <summary>
        /// If the application where this is being called from is a mobile site
        /// </summary>
        public bool? IsMobile { get; set; } = null;

        /// <summary>
        /// If the application where this is being called from is a mobile app
        /// </summary>
        public bool? IsApp { get; set; } = null;

        /// <summary>
        /// The BRIMELIN Provider the user is currently logged into
        /// </summary>
        public CompanyShortName BrimelinProvider { get; set; }

        /// <summary>
        /// The username of the registered user associated with this request if they are a registered user, even if account is associated with multiple times, this must be their login username
        /// </summary>
        public string? RegisteredUsername { get; set; } = null;

        /// <summary>
        /// The unique ID associated with this session
        /// </summary>
        public string? SessionId { get; set; } = null;
    }
}
