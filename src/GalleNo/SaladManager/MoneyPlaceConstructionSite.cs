/*
 * A spot where a customer's payment appears as a money object that the player clicks to collect.
 * SetMoney spawns the object through CustomerManager, attaches it here, and records the total and
 * the tip. On mouse down, TakeMoney credits GameplayManager, destroys the object, clears both
 * values, turns the collider off and reports a click to the tutorial system. Nothing can be
 * dropped onto this site.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    [RequireComponent(typeof(BoxCollider2D))]
    [RequireComponent(typeof(SpriteRenderer))]
    public class MoneyPlaceConstructionSite : ConstructionSite
    {
        public int MoneyValue;
        public int TipValue;

        void Start()
        {
            MoneyValue = 0;
            TipValue = 0;
            // The collider starts on. TakeMoney turns it off and SetMoney turns it back on.
            EnableCollider(true);
        }

        protected override bool CanDropObject(GameObject dropObject, GameObject dropSite)
        {
            return false;
        }

        protected override bool OnDropObject(GameObject dropObject, GameObject dropSite)
        {
            return false;
        }

        public bool IsEmpty
        {
            get
            {
                // Uses Unity's object truth test, so a destroyed money object also counts as
                // empty.
                return !ConstructedObject;
            }
        }

        public void SetMoney(float moneyValue, float tipValue)
        {
            // A zero or negative amount creates no money object.
            if (moneyValue > 0)
            {
                ConstructedObject = CustomerManager.Instance.CreateMoney((int)moneyValue, (int)tipValue);
                ConstructedObject.transform.parent = this.transform;
                ConstructedObject.transform.localPosition = Vector3.zero;
                ConstructedObject.transform.localScale = Vector3.one;
                ConstructedObject.transform.rotation = Quaternion.identity;

                var renderer = ConstructedObject.GetComponent<SpriteRenderer>();
                // The high sorting order draws the money above lower-ordered sprites in its layer.
                renderer.sortingOrder = 1000;

                ConstructedObject.transform.position = transform.position;

                EnableCollider(true);

                // MoneyValue holds the sum and TipValue the tip alone, both truncated toward zero.
                // For example, 12.7 and 3.4 store 16 and 3.
                MoneyValue = (int)(moneyValue + tipValue);
                TipValue = (int)tipValue;
            }
        }

        private void EnableCollider(bool value)
        {
            GetComponent<BoxCollider2D>().enabled = value;
        }

        public void TakeMoney()
        {
            // Clicks with nothing to collect do nothing, so the tutorial click is reported only
            // when money is actually taken.
            if (MoneyValue > 0)
            {
                GameplayManager.Instance.AddMoney(MoneyValue, gameObject);
                Destroy(ConstructedObject);
                ConstructedObject = null;
                MoneyValue = 0;
                TipValue = 0;
                EnableCollider(false);

                TutorialSystem.Instance.HandleGameplayAction(gameObject, null, TutorialAction.Click);
            }
        }

        protected override void OnMouseDownHandler()
        {
            TakeMoney();

            // Money is collected before the base mouse-down handler runs.
            base.OnMouseDownHandler();
        }
    }
}
