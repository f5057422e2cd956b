/*
 * An editor tool rebuilds a block grid from a sprite's texture. It destroys every child of parent,
 * then places one block for each qualifying pixel at local position (x, y) in pixel units.
 */
using Sirenix.OdinInspector;
using UnityEditor;
using UnityEngine;

public class MapGeneration : MonoBehaviour
{
    public Transform parent;
    public GameObject block;
    public Sprite target;
    public bool inverse;

    /// <summary>
    /// With inverse off, a pixel qualifies when its alpha is under 0.1, which is nearly
    /// transparent; with inverse on, it qualifies when its alpha is above 0.9.
    /// </summary>
    bool ValidColor(float a) => !inverse ? a < 0.1f : a > 0.9f;

    [Button]
    void GenerateMap()
    {
        Debug.Log("Starting...");
        if (!parent) return;
        // Children are removed from the last index down, because destroying one at once shifts the
        // indices of the children after it.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            var ch = parent.GetChild(i);
            DestroyImmediate(ch.gameObject);
        }
        int x = target.texture.width;
        int y = target.texture.height;

        float count = 0;

        float ratio = 1 / (target.texture.width * target.texture.height / 2f);
        for (int i = 0; i < x; i++)
        {
            for (int j = 0; j < y; j++)
            {
                var color = target.texture.GetPixel(i, j);
                if (ValidColor(color.a))
                {
                    count += ratio;
                    GameObject go = Instantiate(block, parent);
                    go.transform.localPosition = new Vector3(i, j);
                }
            }
        }

        float lastCount = count;
        int loop = 250;
        for (int l = 0; l < loop; l++)
        {
            count = Mathf.Lerp(lastCount, count, (float)l / loop);
        }
    }
}
