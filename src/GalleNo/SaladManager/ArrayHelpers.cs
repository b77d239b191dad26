/*
 * Gathers component T from each GameObject into an array of the same length and order.
 */
using UnityEngine;

namespace GalleNo.SaladManager {
    static class ArrayHelpers
    {
        public static T[] ExtractComponents<T>(GameObject[] objects) {
            T[] components = new T[objects.Length];
            for (int i = 0, max = objects.Length; i < max; ++i ) {
                GameObject go    = objects[i];
                // An object without a T leaves a null slot at its index.
                T          comp  = go.GetComponent<T>();
                components[i]    = comp;
            }

            return components;
        }
    }

}
