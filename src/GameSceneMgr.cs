/*
 * Sets up the scene in Awake for the level from LevelControl.GetSelectedLv: it picks a skybox by
 * looking the level index up in two fixed lists, then activates the map and the ZhangAiWu object
 * stored at that same index.
 */
using UnityEngine;

public class GameSceneMgr : MonoBehaviour
{

    //素材
    public GameObject[] levels;
    public Material[] SkyBoxes;
    public GameObject[] ZhangAiWu;
    private int[] DesertLevelIndxs = { 1, 4, 9, 10, 13, 16, 19, 22, 25, 28,31};
    private int[] SnowLevelIndxs = { 2, 6, 7, 11, 14, 17, 20, 23, 26, 29,32};
    void Awake()
    {
        int curLeveIndx = LevelControl.GetSelectedLv();
        int selSkyBoxIndx = 0;
        //检测是什么场景
        foreach (var item in DesertLevelIndxs)
        {
            if (curLeveIndx == item)
            {
                //是沙漠
                selSkyBoxIndx = 1;
            }
        }
        // This scan runs after the desert scan, so level 4 gives skybox 1, level 6 gives skybox 2,
        // and level 3, found in neither list, keeps skybox 0.
        foreach (var item in SnowLevelIndxs)
        {
            if (curLeveIndx == item)
            {
                //是雪地
                selSkyBoxIndx = 2;
            }
        }
        RenderSettings.skybox = SkyBoxes[selSkyBoxIndx];
        //load map
        int mapIndx = LevelControl.GetSelectedLv();
        levels[mapIndx].SetActive(true);
        //load zhangaiwu
        if (ZhangAiWu.Length > 0)
        {
            ZhangAiWu[mapIndx].SetActive(true);
        }
    }
    void Update ()
    {
	}

}
