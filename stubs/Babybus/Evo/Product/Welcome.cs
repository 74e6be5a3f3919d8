// Stand-in for the platform's welcome (launch) screen: the product shows none here, so leaving it only logs.
using UnityEngine;

namespace Babybus.Evo.Product
{
    public static class Welcome
    {
        /// <summary>Closes the platform's welcome screen.</summary>
        public static void Leave()
        {
            Debug.Log("[Welcome] Leave: no welcome screen is shown here");
        }
    }
}
