/*
 * Defines the base request model. Its Required attributes make culture, audit info and company
 * mandatory under DataAnnotations validation, and NotLogged keeps AuditInfo out of destructured
 * logs. Company is nullable, so an unset value fails validation instead of defaulting to ZENTAVEX.
 */
using Destructurama.Attributed;
using ZENTAVEX.Models.Enums;
using System.ComponentModel.DataAnnotations;

namespace ZENTAVEX.Models
{
    public class BaseRequest
    {
        [Required(AllowEmptyStrings = false)]
        public string Culture { get; set; } = string.Empty;

        [Required, NotLogged]
        public AuditInformation? AuditInfo { get; set; }

        [Required]
        public CompanyShortName? Company { get; set; }
    }
}
