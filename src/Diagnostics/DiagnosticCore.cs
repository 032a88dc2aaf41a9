/*
 * Declares an empty diagnostics class whose constructor does nothing.
 */
namespace FParser.Diagnostics
{
    public class DiagnosticCore
    {
        public DiagnosticCore()
        {
        }
    }

}
