/*
 * Spawns NumberOfNPC yellow "@" labels at the world origin when the scene starts, all stacked on
 * one spot, so that many TextMeshPro objects can be compared with the same number of legacy
 * TextMesh objects.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        /// <summary>
        /// Any value other than 0 takes the TextMesh branch, which reads TheFont and so needs it
        /// assigned.
        /// </summary>
        public int SpawnType; //0 = TMP; 1 = TM
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {
        }

        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    GameObject go;
                    go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro myText = go.AddComponent<TextMeshPro>();
                    myText.alignment = TextAlignmentOptions.Center;
                    myText.fontSize = 96;
                    myText.text = "@";
                    myText.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh myText = go.AddComponent<TextMesh>();
                    // The renderer is given the material that belongs to TheFont, so the TextMesh
                    // draws with that font's glyphs.
                    myText.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    myText.font = TheFont;
                    myText.anchor = TextAnchor.MiddleCenter;
                    myText.fontSize = 96;
                    myText.color = new Color32(255, 255, 0, 255);

                    myText.text = "@";
                }
            }
        }
    }
}
