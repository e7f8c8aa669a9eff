/*
 * FormulaVM pairs a FormulaID with its Formula text, both strings.
 */
namespace ObsaVel.Controllers
{
    public class TermsController
    {
        public class FormulaVM
        {
            public string? Formula { get; set; }
            public string? FormulaID { get; set; }
        }
    }
}
