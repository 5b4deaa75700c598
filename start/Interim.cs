using System.Linq;
using Orwell.Applications;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Interim, until the apps (ReaderSetup, AppsSetup) land: bare ones that the game scene's code calls unchecked. It adds none that exists already.
/// </summary>
public static class Interim
{
    public static void Apps(Transform desktop)
    {
        foreach (var t in new[] { typeof(Reader), typeof(Profile), typeof(Listener), typeof(Insider), typeof(Influencer), typeof(CallVoiceOverController),
            typeof(DataChunkEvaluationTool), typeof(ChunkInfoWindowTool), typeof(DragChunkTool), typeof(DragUpdateTool) })
        {
            if (desktop.GetComponentsInChildren<Component>(true).Any(t.IsInstanceOfType)) continue;
            var go = new GameObject(t.Name);
            go.transform.SetParent(desktop, false);
            if (t == typeof(Profile) || t == typeof(Influencer)) go.AddComponent<Orwell.Applications.Presenter.SimpleWindowPresenter>();
            if (t == typeof(Insider) || t == typeof(Listener)) go.AddComponent<Orwell.Applications.Presenter.SwipeTabbedPresenter>();
            go.AddComponent(t);
            foreach (var c in go.GetComponents<Component>()) Host.FillReferences(c);
            foreach (var b in go.GetComponentsInChildren<Orwell.Applications.Presenter.ApplicationButton>(true)) Host.FillReferences(b);
            foreach (var w in go.GetComponentsInChildren<Orwell.Applications.Presenter.SimpleWindowPresenter>(true))
                if (!(w._canvas is RectTransform)) (w._canvas = new GameObject("canvas", typeof(RectTransform)).transform).SetParent(w.transform, false);
            foreach (var p in go.GetComponentsInChildren<Orwell.Applications.Presenter.TabbedWindowPresenter>(true))
                for (int i = 0; i < 3; i++)
                {
                    var tab = new GameObject("tab" + i).transform;
                    tab.SetParent(p.transform, false);
                    new GameObject("scroll", typeof(ScrollRect)).transform.SetParent(tab, false);
                    p._tabCanvases.Add(tab);
                    p._tabButtons.Add(new GameObject("tabButton" + i, typeof(Button)).GetComponent<Button>());
                    p._tabButtons[i].transform.SetParent(p.transform, false);
                }
        }
    }
}
