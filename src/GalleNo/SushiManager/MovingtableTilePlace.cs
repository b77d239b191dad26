using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    //Put the food on the table
    public class MovingtableTilePlace : BMPlaceStore
    {
        //Make it impossible to put something down
        public override void Start()
        {
            base.Start();
            // Set after base.Start so this value overrides anything set there.
            canPutDown = false;
        }
    }
}
