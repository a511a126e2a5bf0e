/*
 * Plain serializable record with four public fields, usable with Unity's JsonUtility.
 */
using UnityEngine;


[System.Serializable]
public class JSonFormat2{
    public int code;
    public string text;
    public bool keep;
    public int beam;
}
