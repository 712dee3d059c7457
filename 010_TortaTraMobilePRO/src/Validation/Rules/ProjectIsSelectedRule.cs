/*
 * Passes any non-null ProjectInfo; only a missing selection fails, and no property of the project
 * is inspected.
 */
using TortaTra.Mobile.PRO.Business.Models;

namespace TortaTra.Mobile.PRO.Validation.Rules
{
    public class ProjectIsSelectedRule : IValidationRule<ProjectInfo>
    {
        #region IValidationRule implementation

        public string ValidationMessage { get; set; }

        public bool Check(ProjectInfo value)
        {
            if (value == null)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
