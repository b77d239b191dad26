using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    //Decorate Boat(The ship on the top of the screen)
    public class SetChoosenBoat : MonoBehaviour
    {
        public Sprite boat1;
        public Sprite boat2;
        public Sprite boat3;
        //Change boat sprite by boat level
        public void Start()
        {
            SpriteRenderer boat = transform.GetComponent < SpriteRenderer>();
            int boatLvl = BMUserCareer.decorationUpgrade[BMDecorationParam.eBoat].GetCurrentLevel();
            // Level 0 shows boat1, level 1 shows boat2, and any higher level shows boat3; a
            // negative level keeps the current sprite.
            if (boatLvl == 0)
            {
                boat.sprite = boat1;
            }
            if (boatLvl == 1)
            {
                boat.sprite = boat2;
            }
            if (boatLvl > 1)
            {
                boat.sprite = boat3;
            }
        }
    }
}
