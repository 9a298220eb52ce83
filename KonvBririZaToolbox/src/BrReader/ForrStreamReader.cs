/*
 * Declares the ForrStreamReader class, which has no members.
 */
namespace KonvBririZaToolbox.BrReader
{
    public class ForrStreamReader
    {
        

        

        
    }
}
