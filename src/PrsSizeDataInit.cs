/*
 * Publishes the inspector-set layout data as PicrossResData.mainGame when Initialize is called.
 */
using UnityEngine;

public class PrsSizeDataInit : MonoBehaviour
{
    public PicrossResData.MainGameData gameResData;

    public void Initialize()
    {
        PicrossResData.mainGame = gameResData.Initialize(gameResData);
    }
}
