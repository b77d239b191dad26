/*
 * Collects the constant value of each public field of GPGSIds, cast to T.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class CreateGpIdsList<T> : MonoBehaviour
{
    public static List<T> InitGpIdsList()
    {
        List<FieldInfo> gpFields = typeof(GPGSIds).GetFields().ToList();
        List<T> listOfFieldStrings = new List<T>();

        foreach (var item in gpFields)
        {
            // GetRawConstantValue needs const fields, and T must match their type.
            listOfFieldStrings.Add((T)item.GetRawConstantValue());
        }

        return listOfFieldStrings;
    }
}
