/*
 * Contract for components that write their state into a shared GameData passed by reference.
 */
using UnityEngine;

public interface IDataPersistence
{
    public void SaveData(ref GameData data);
}
