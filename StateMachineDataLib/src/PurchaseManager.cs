/*
 * Exposes the product id string as a public static field; instances carry no state.
 */
namespace StateMachineDataLib
{
    public class PurchaseManager
    {
        public static string UnlockAllLevelsProductId = "travel_mosaics_a_paris_tour_unlock";

        public PurchaseManager()
        {
        }
    }
}
