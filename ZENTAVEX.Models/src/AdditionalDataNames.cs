/*
 * Supplies the string keys under which values are stored as additional data, and ToAdditionalData
 * uses six of them as dictionary keys. Most values come from nameof, so each value equals its
 * member's name, and renaming a member changes the key that gets written. A few values are
 * literals or carry a suffix, so the stored key differs from the member name, and callers must use
 * the constant rather than retype the text. The values are const, so the compiler copies them into
 * calling assemblies, and those must be rebuilt when a value changes.
 */
using System;

namespace ZENTAVEX.Models
{
    /// <summary>
    /// This class provides constant names for various pieces of additional data.
    /// Additional Data is used by Customer Logging to store information that will be stored 
    /// in the same database record as log events or access requests.
    /// </summary>
    public static class AdditionalDataNames
    {
        /// <summary>
        /// nameof gives the member's simple name, so this key is "AcceptInformationalEmails". A
        /// Dictionary&lt;string, object&gt; built with the default comparer matches keys exactly
        /// and case-sensitively.
        /// </summary>
        public const string AcceptInformationalEmails = nameof(AcceptInformationalEmails);
        public const string AcceptTextMessage = nameof(AcceptTextMessage);
        /// <summary>
        /// This key is the literal "Account Balance", with a space. A lookup built from the member
        /// name, which has no space, will not find it.
        /// </summary>
        public const string AccountBalance = "Account Balance";
        public const string AccountType = nameof(AccountType);
        public const string AddToWebUser = nameof(AddToWebUser);
        public const string AgentId = nameof(AgentId);
        public const string AmountDue = nameof(AmountDue);
        /// <summary>
        /// The key is plural, "ApplicationNames", the same as the member name.
        /// </summary>
        public const string ApplicationNames = nameof(ApplicationNames);
        public const string AppointmentConfirmation = nameof(AppointmentConfirmation);
        public const string AppointmentEnd = nameof(AppointmentEnd);
        public const string AppointmentStart = nameof(AppointmentStart);
        public const string AppointmentType = nameof(AppointmentType);
        public const string AppointmentWindow = nameof(AppointmentWindow);
        /// <summary>
        /// ToAdditionalData fills this key from AuditInformation.AppVersion, and stores null when
        /// the audit info itself is null.
        /// </summary>
        public const string AppVersion = nameof(AppVersion);
        public const string AttachmentCount = nameof(AttachmentCount);
        public const string AveragePaymentPlanEmail = nameof(AveragePaymentPlanEmail);
        /// <summary>
        /// nameof plus a suffix makes the key "BankDraftEnrollmentEmail", not the member name.
        /// </summary>
        public const string BankDraftEnrollment = nameof(BankDraftEnrollment) + "Email";
        public const string BillingAccountNumber = nameof(BillingAccountNumber);
        public const string BillingAccountNumberCollection = nameof(BillingAccountNumberCollection);
        public const string Body = nameof(Body);
        public const string BounceBackCode = nameof(BounceBackCode);
        public const string BounceBackReason = nameof(BounceBackReason);
        public const string BuilderContactId = nameof(BuilderContactId);
        public const string BuilderContactName = nameof(BuilderContactName);
        public const string BuilderContactWebId = nameof(BuilderContactWebId);
        public const string BuilderFormId = nameof(BuilderFormId);
        public const string BuilderFormType = nameof(BuilderFormType);
        public const string BuilderId = nameof(BuilderId);
        public const string BuilderName = nameof(BuilderName);
        /// <summary>
        /// Be aware of the inconsistent naming here. It is correct in some environments, including Production.
        /// </summary>
        public const string BuilderRequestCount = "BuilderReqeustCount";
        /// <summary>
        /// Unlike BuilderRequestCount just above, this key is spelled exactly as the member name.
        /// </summary>
        public const string BuilderRequestNumber = nameof(BuilderRequestNumber);
        public const string CacheKey = nameof(CacheKey);
        public const string CallAheadPhone = nameof(CallAheadPhone);
        public const string CallbackAvailability = nameof(CallbackAvailability);
        public const string CallbackId = nameof(CallbackId);
        public const string CallbackIsImmediate = nameof(CallbackIsImmediate);
        public const string CallbackPhoneNumber = nameof(CallbackPhoneNumber);
        public const string CallbackRequestStatus = nameof(CallbackRequestStatus);
        public const string CallbackScheduledTime = nameof(CallbackScheduledTime);
        public const string CallbackWaitTime = nameof(CallbackWaitTime);
        public const string CanCallAhead = nameof(CanCallAhead);
        public const string CancelReasonCode = nameof(CancelReasonCode);
        public const string ChannelName = nameof(ChannelName);
        public const string City = nameof(City);
        public const string ClientId = nameof(ClientId);
        /// <summary>
        /// ToAdditionalData stores AuditInformation.BrimelinProvider under this key. The value is a
        /// boxed CompanyShortName, not a string.
        /// </summary>
        public const string Company = nameof(Company);
        public const string CompanyPhoneNumber = nameof(CompanyPhoneNumber);
        public const string CompanyURL = nameof(CompanyURL);        
        public const string ConnectionFee = nameof(ConnectionFee);
        public const string ContactId = nameof(ContactId);
        public const string ContentPath = nameof(ContentPath);
        public const string ContextId = nameof(ContextId);
        public const string CreateArrangement = nameof(CreateArrangement);
        public const string CreateCustomer = nameof(CreateCustomer);
        public const string CreatePaymentArrangement = nameof(CreatePaymentArrangement);
        public const string CRMCaseId = nameof(CRMCaseId);
        public const string CRMGuid = nameof(CRMGuid);
        /// <summary>
        /// The stored key is "CSRName", with CSR in upper case. Under case-sensitive matching,
        /// "CsrName" would be a different key. ToAdditionalData fills it from
        /// AuditInformation.CsrId.
        /// </summary>
        public const string CsrName = "CSRName";
        public const string Culture = nameof(Culture);
        public const string CustomerCode = nameof(CustomerCode);
        public const string CustomerName = nameof(CustomerName);
        public const string DepositAmount = nameof(DepositAmount);
        public const string DistanceInMiles = nameof(DistanceInMiles);
        public const string DownPaymentAmount = nameof(DownPaymentAmount);
        public const string DueDate = nameof(DueDate);
        public const string EBillBatchTransactionId = nameof(EBillBatchTransactionId);
        public const string EBillEnrollmentEmail = nameof(EBillEnrollmentEmail);
        public const string EBillId = nameof(EBillId);
        public const string EBillInitialData = nameof(EBillInitialData);
        public const string EBillStatus = nameof(EBillStatus);
        public const string EBillStatusMessage = nameof(EBillStatusMessage);
        public const string ECMLink = nameof(ECMLink);
        public const string EmailAddress = nameof(EmailAddress);
        public const string EmailId = nameof(EmailId);
        public const string EmailInitialData = nameof(EmailInitialData);
        public const string EmailSource = nameof(EmailSource);
        public const string EmailSubject = nameof(EmailSubject);
        public const string EnergyAssistanceCode = nameof(EnergyAssistanceCode);
        public const string EnrollmentAction = nameof(EnrollmentAction);
        public const string EntryAmount = nameof(EntryAmount);
        /// <summary>
        /// The member EventCode maps to the key "AppointmentEventCode". Searching stored data by
        /// the member name will not match it.
        /// </summary>
        public const string EventCode = "AppointmentEventCode";
        public const string ExactMatchOnly = nameof(ExactMatchOnly);
        public const string FeatureId = nameof(FeatureId);
        public const string ForceMeterReadingEntry = nameof(ForceMeterReadingEntry);        
        public const string FromAddress = nameof(FromAddress);
        public const string HasApplianceChange = nameof(HasApplianceChange);
        public const string HouseNumber = nameof(HouseNumber);        
        public const string IdentityId = nameof(IdentityId);
        public const string IncidentSubjectType = nameof(IncidentSubjectType);
        public const string IncidentTitle = nameof(IncidentTitle);
        public const string InstallmentAmount = nameof(InstallmentAmount);
        public const string IsApp = nameof(IsApp);
        public const string IsAutoCloseEligible = nameof(IsAutoCloseEligible);
        public const string IsBusiness = nameof(IsBusiness);
        /// <summary>
        /// This literal equals the member name, so it is the same value nameof would give.
        /// ToAdditionalData stores AuditInformation.IsCSR here.
        /// </summary>
        public const string IsCsrImpersonating = "IsCsrImpersonating";
        public const string IsCustomerPresenceRequired = nameof(IsCustomerPresenceRequired);
        public const string IsDepositRequired = nameof(IsDepositRequired);
        public const string IsElectronicBill = nameof(IsElectronicBill);
        public const string IsMeterInside = nameof(IsMeterInside);
        public const string IsMobile = nameof(IsMobile);
        public const string IsMovingAppliance = nameof(IsMovingAppliance);
        public const string IsServiceActive = nameof(IsServiceActive);
        public const string IsTransfer = nameof(IsTransfer);
        public const string LastInstallmentAmount = nameof(LastInstallmentAmount);
        public const string Latitude = nameof(Latitude);
        /// <summary>
        /// Passing false to Obsolete makes any use a compiler warning rather than an error. The
        /// message points to Company, which is the key ToAdditionalData writes the provider under.
        /// </summary>
        [Obsolete("This property is obsolete, use AdditionalDataNames.Company instead.", false)]
        public const string BRIMELINProvider = "BRIMELINProvider";
        public const string LocationId = nameof(LocationId);
        public const string LocationInfo = nameof(LocationInfo);
        public const string LoginName = nameof(LoginName);
        public const string Longitude = nameof(Longitude);
        public const string MailingAddress = nameof(MailingAddress);
        public const string MailingAddressIsServicePremise = nameof(MailingAddressIsServicePremise);
        public const string MessageGuid = nameof(MessageGuid);
        public const string MeterReading = nameof(MeterReading);
        public const string MoveInEligible = nameof(MoveInEligible);
        public const string NumberOfInstallments = nameof(NumberOfInstallments);        
        public const string PaymentAmount = nameof(PaymentAmount);
        public const string PaymentArrangementEmail = nameof(PaymentArrangementEmail);
        public const string PaymentDate = nameof(PaymentDate);
        /// <summary>
        /// The stored key is "PaymentVerfication", which differs from the member name by one
        /// letter. Readers and writers must use this exact string.
        /// </summary>
        public const string PaymentVerification = "PaymentVerfication";
        public const string PhoneId = nameof(PhoneId);
        public const string PostedDate = nameof(PostedDate);
        public const string PremiseCode = nameof(PremiseCode);
        public const string PrimaryPhone = nameof(PrimaryPhone);
        public const string ProviderId = nameof(ProviderId);
        public const string RebateType = nameof(RebateType);
        public const string ReceiptNumber = nameof(ReceiptNumber);
        public const string RegisteredUserName = nameof(RegisteredUserName);
        public const string RequestedByName = nameof(RequestedByName);
        public const string RequestedByPhone = nameof(RequestedByPhone);
        public const string RequestedDate = nameof(RequestedDate);        
        public const string RequestId = nameof(RequestId);        
        public const string RoutingNumber = nameof(RoutingNumber);
        public const string SecondaryPhone = nameof(SecondaryPhone);
        public const string SendEmail = nameof(SendEmail);
        public const string ServiceAddress = nameof(ServiceAddress);
        public const string ServiceId = nameof(ServiceId);
        public const string ServiceNotes = nameof(ServiceNotes);
        public const string ServiceOrderDate = nameof(ServiceOrderDate);
        public const string ServiceOrderNumber = nameof(ServiceOrderNumber);
        public const string ServiceOrderType = nameof(ServiceOrderType);
        /// <summary>
        /// ToAdditionalData copies AuditInformation.SessionId into this key.
        /// </summary>
        public const string SessionId = nameof(SessionId);
        public const string SharedGuid = nameof(SharedGuid);
        public const string ShareTheWarmthAmount = nameof(ShareTheWarmthAmount);
        public const string ShareTheWarmthEndDate = nameof(ShareTheWarmthEndDate);
        public const string ShareTheWarmthStartDate = nameof(ShareTheWarmthStartDate);
        public const string SitecoreId = nameof(SitecoreId);        
        public const string StartServiceAppointmentConfirmation = nameof(StartServiceAppointmentConfirmation);
        /// <summary>
        /// The key is "StartServiceEmailRequest". StopServiceEmail and TransferServiceEmail below
        /// use the same "Request" suffix.
        /// </summary>
        public const string StartServiceEmail = nameof(StartServiceEmail) + "Request";
        public const string StartServiceOrderNumber = nameof(StartServiceOrderNumber);
        public const string State = nameof(State);
        public const string StatusCode = nameof(StatusCode);
        public const string StatusMessage = nameof(StatusMessage);
        public const string StopServiceAppointmentConfirmation = nameof(StopServiceAppointmentConfirmation);
        /// <summary>
        /// The key is "StopServiceEmailRequest".
        /// </summary>
        public const string StopServiceEmail = nameof(StopServiceEmail) + "Request";
        public const string StopServiceOrderNumber = nameof(StopServiceOrderNumber);
        public const string StreetAddress = nameof(StreetAddress);        
        public const string TimeOffset = nameof(TimeOffset);
        public const string ToEmailAddress = nameof(ToEmailAddress);
        public const string TotalAmountDue = nameof(TotalAmountDue);
        public const string TransactionId = nameof(TransactionId);
        /// <summary>
        /// The key is "TransferServiceEmailRequest".
        /// </summary>
        public const string TransferServiceEmail = nameof(TransferServiceEmail) + "Request";
        /// <summary>
        /// ToAdditionalData writes AuditInformation.RegisteredUsername under this key, not a
        /// separate user-name field.
        /// </summary>
        public const string UserName = nameof(UserName);
        public const string VoluntaryFixedPrice = nameof(VoluntaryFixedPrice);
        public const string VoluntaryFixedPriceEmail = nameof(VoluntaryFixedPriceEmail);
        public const string WaterKitRequestId = nameof(WaterKitRequestId);
        public const string ZipCode = nameof(ZipCode);
        /// <summary>
        /// These last entries sit outside the alphabetical order of the rest. Declaration order has
        /// no effect on any value.
        /// </summary>
        public const string DateSent = nameof(DateSent);
        public const string BounceBack = nameof(BounceBack);
        public const string SearchString = nameof(SearchString);
        public const string SearchType = nameof(SearchType);
        public const string TaxId = nameof(TaxId);
    }
}
