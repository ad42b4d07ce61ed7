/*
 * Holds, in a public mutable field, a registry path under the Google Update clients subtree.
 */
namespace Wa.Api
{
    public class SIELWIGOLE
    {
        public string LookupValue = (@"SOFTWARE\Google\Update\Clients\");
    }
}
