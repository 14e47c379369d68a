// Ignore Spelling: Obsoletions

namespace ZENTAVEX.Models.Extensions
{
    /// <summary>
    /// Converts audit information into the key-value pairs that customer logging stores.
    /// </summary>
    public static class AuditInformationExtensions
    {
#pragma warning disable CS0618 // Type or member is obsolete
        /// <summary>
        /// Always returns a new dictionary with the same six keys. With null input every value is
        /// null, so every record carries the same set of keys.
        /// </summary>
        public static Dictionary<string, object> ToAdditionalData(this AuditInformation auditInfo)
        {
            // Dictionary.Add throws on a repeated key, so the six names used below must stay
            // distinct.
            Dictionary<string, object> additionalData = new Dictionary<string, object>();

            // Extension methods can be called on a null reference, so a null auditInfo reaches
            // this branch instead of throwing.
            if (auditInfo == null)
            {
                additionalData.Add(AdditionalDataNames.AppVersion, null);
                additionalData.Add(AdditionalDataNames.IsCsrImpersonating, null);
                additionalData.Add(AdditionalDataNames.CsrName, null);
                additionalData.Add(AdditionalDataNames.UserName, null);
                additionalData.Add(AdditionalDataNames.Company, null);
                additionalData.Add(AdditionalDataNames.SessionId, null);
            }
            else
            {
                additionalData.Add(AdditionalDataNames.AppVersion, auditInfo.AppVersion);
                // The key is IsCsrImpersonating but the value comes from IsCSR. A null IsCSR is
                // stored as null, not as false.
                additionalData.Add(AdditionalDataNames.IsCsrImpersonating, auditInfo.IsCSR);
                additionalData.Add(AdditionalDataNames.CsrName, auditInfo.CsrId);
                additionalData.Add(AdditionalDataNames.UserName, auditInfo.RegisteredUsername);
                // BrimelinProvider is a non-nullable CompanyShortName, so a value never set is
                // stored as ZENTAVEX (value 0) rather than null.
                additionalData.Add(AdditionalDataNames.Company, auditInfo.BrimelinProvider);
                additionalData.Add(AdditionalDataNames.SessionId, auditInfo.SessionId);
            }

            return additionalData;
        }
#pragma warning restore CS0618 // Type or member is obsolete
    }
}
