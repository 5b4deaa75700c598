using UnityEngine;

namespace Orwell.Applications
{
    /// <summary>
    /// The weather panel of the desktop header; ApplicationManager finds it in the scene.
    /// </summary>
    public class WeatherTool : MonoBehaviour
    {
    }
}
