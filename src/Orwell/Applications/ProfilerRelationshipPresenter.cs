/*
 * Nodes and lines live in two dictionaries keyed by person id and by id pair, and both sit under
 * the scroll view's content. Edges are only ever drawn between two existing nodes, so
 * CreatePersonBookmark rescans every node's contacts and relationships each time a node appears,
 * while RemoveGraphNodes drops a node together with every line touching it. Centering and node
 * scaling are coroutines that interpolate once per frame and then snap to the end value.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Orwell.Applications.Presenter.Animations;
using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Applications
{
    /// <summary>
    /// Relationship graph of the profiler: one TargetPersonBookmark node per unlocked person,
    /// placed on a spiral around the centre of the scroll view's content, and a line between two
    /// persons when one's contacts or relationships name the other ("{CHAR_X}").
    /// </summary>
    public class ProfilerRelationshipPresenter : MonoBehaviour
    {
        /// <summary>
        /// Group 1 captures the prefixed technical id between the opening and closing name tokens;
        /// the lazy .*? stops at the first closing token, so each token in a text is its own match.
        /// </summary>
        private static readonly Regex PERSON_TOKEN = new Regex(NameResolver.NAME_OPENING_TOKEN + "(" + NameResolver.TECHNICAL_NAME_PREFIX + ".*?)" + NameResolver.NAME_CLOSENING_TOKEN);

        /// <summary>
        /// Its content is the graph's parent; its Image catches the graph's raycasts.
        /// </summary>
        public ScrollRect _scrollRect;

        public GameObject _personBookmarkPrefab;

        /// <summary>
        /// An Image, stretched and turned to join two nodes.
        /// </summary>
        public GameObject _edgePrefab;

        /// <summary>
        /// Scales the spiral radius: node n sits at _nodeDistance times the square root of n from
        /// the centre.
        /// </summary>
        public float _nodeDistance = 300f;
        public float _edgeThickness = 5f;
        public Color _edgeColor = Color.grey;
        public Color _edgeHighlightColor = Color.white;
        public Color _targetPersonColor = new Color(0.9f, 0.2f, 0.2f);
        /// <summary>
        /// Seconds an animated CenterPerson takes to reach its target.
        /// </summary>
        public float _centeringDuration = 0.3f;

        private Dictionary<string, TargetPersonBookmark> _nodes = new Dictionary<string, TargetPersonBookmark>();

        /// <summary>
        /// Keyed by both person ids, joined by ';'.
        /// </summary>
        private Dictionary<string, Image> _edges = new Dictionary<string, Image>();

        /// <summary>
        /// Never lowered by RemoveGraphNodes, so a node created later takes a new spiral slot
        /// instead of the removed node's place.
        /// </summary>
        private int _nodesPlaced;

        public void CreatePersonBookmark(Person person)
        {
            GameObject go = Instantiate(_personBookmarkPrefab);
            go.transform.SetParent(_scrollRect.content, false);

            // Golden-angle spiral: every node gets its own place, the first ones near the centre.
            float angle = _nodesPlaced * 2.39996f;
            // With the default 300, node 0 sits at the centre, node 1 at radius 300 and angle 2.4
            // rad, and node 4 at radius 600 and angle 9.6 rad; a square-root radius keeps the
            // spacing roughly even.
            float radius = _nodeDistance * Mathf.Sqrt(_nodesPlaced);
            (go.transform as RectTransform).anchoredPosition = new Vector2((float)System.Math.Cos(angle) * radius, (float)System.Math.Sin(angle) * radius);
            _nodesPlaced++;

            // The first TargetPersonBookmark in the prefab, inactive children included, is the
            // node.
            TargetPersonBookmark node = go.GetComponentsInChildren<TargetPersonBookmark>(true)[0];
            node._personId = person.Id;
            NameResolver.Instance.RegisterAndUpdateName(node._nameLabel, person.Id);
            node._button.onClick.AddListener(person.OpenProfile);
            // Each person id may get only one node; a second call for the same id throws from Add.
            _nodes.Add(person.Id, node);

            node.InitAnonymousPortrait(person.Id);
            UpdatePortrait(person.Id, person.GetPortrait(), person.DefaultPortraitRelationshipBookmark);

            // Entries that named this person before it had a node get their lines now.
            foreach (string otherId in new List<string>(_nodes.Keys))
            {
                Person other = Cosmos.GetInstance().GetPerson(otherId);
                // Missing data lists count as empty, and CreateGraphEdges skips pairs that already
                // have a line, so this rescan adds only the lines the new node makes possible.
                CreateGraphEdges(otherId, other.GetData(Person.BaseData.Contacts) ?? new List<Person.DataEntry>());
                CreateGraphEdges(otherId, other.GetData(Person.BaseData.Relationship) ?? new List<Person.DataEntry>());
            }
        }

        /// <summary>
        /// An id without a node is still cleared of any lines.
        /// </summary>
        public void RemoveGraphNodes(string personId)
        {
            TargetPersonBookmark node;
            if (_nodes.TryGetValue(personId, out node))
            {
                Destroy(node.gameObject);
                _nodes.Remove(personId);
            }

            // GetEdgeKeys returns a separate list, so entries can be removed from _edges inside
            // this loop.
            foreach (string key in GetEdgeKeys(personId))
            {
                Destroy(_edges[key].gameObject);
                _edges.Remove(key);
            }
        }

        /// <summary>
        /// A custom portrait (defaultSprite) wins over the portrait image id.
        /// </summary>
        public void UpdatePortrait(string personId, string imageId, Sprite defaultSprite)
        {
            TargetPersonBookmark node;
            if (_nodes.TryGetValue(personId, out node))
            {
                node.SetPortrait(defaultSprite != null ? defaultSprite : Resources.Load<Sprite>("Portraits/" + imageId));
            }
        }

        public void PlayNewPersonAnimation(Person person)
        {
            // GetAnimator adds the component on first use, so notification animations work on any
            // node.
            ToolIconAnimator animator = GetAnimator(person.Id);
            if (animator != null)
            {
                animator.PlayNotificationAnimation();
            }
        }

        public void StopNewPersonAnimation(Person person)
        {
            ToolIconAnimator animator = GetAnimator(person.Id);
            if (animator != null)
            {
                animator.StopNotificationAnimation();
            }
        }

        public void SetAsTargetPerson(Person person)
        {
            // Throws if the person has no node; SetAsLastSibling draws the node above all other
            // nodes and lines.
            TargetPersonBookmark node = _nodes[person.Id];
            node._nameLabel.color = _targetPersonColor;
            node.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Scrolls the graph so the person's node is in the middle of the view.
        /// </summary>
        public void CenterPerson(Person person, bool animated)
        {
            // Negating the node's offset moves the content the opposite way: a node at (300, 0)
            // puts the content at (-300, 0).
            Vector2 target = -(_nodes[person.Id].transform as RectTransform).anchoredPosition;
            if (animated)
            {
                StartCoroutine(MoveContent(target));
            }
            else
            {
                _scrollRect.content.anchoredPosition = target;
            }
        }

        public ScrollRect GetProfilerScrollRect()
        {
            return _scrollRect;
        }

        public void ScaleLerpPersonsNode(Person person, Vector3 from, Vector3 to, float time)
        {
            StartCoroutine(ScaleNode(_nodes[person.Id].transform, from, to, time));
        }

        /// <summary>
        /// Joins the person to every person named in the entries; existing lines stay.
        /// </summary>
        public void CreateGraphEdges(string personId, List<Person.DataEntry> entries)
        {
            foreach (Person.DataEntry entry in entries)
            {
                foreach (Match match in PERSON_TOKEN.Matches(entry.Text))
                {
                    string otherId = match.Groups[1].Value;
                    // Ids are ordered ordinally, so A naming B and B naming A both give "A;B" and
                    // share one line.
                    string key = string.CompareOrdinal(personId, otherId) < 0 ? personId + ";" + otherId : otherId + ";" + personId;
                    // Self references and persons without a node yet are skipped; they are picked
                    // up by the rescan when the missing node is created.
                    if (otherId != personId && _nodes.ContainsKey(personId) && _nodes.ContainsKey(otherId) && !_edges.ContainsKey(key))
                    {
                        _edges.Add(key, CreateEdge(_nodes[personId].transform as RectTransform, _nodes[otherId].transform as RectTransform));
                    }
                }
            }
        }

        public void HighlightGraphEdges(bool highlight, string personId)
        {
            foreach (string key in GetEdgeKeys(personId))
            {
                _edges[key].color = highlight ? _edgeHighlightColor : _edgeColor;
            }
        }

        private Image CreateEdge(RectTransform from, RectTransform to)
        {
            GameObject go = Instantiate(_edgePrefab);
            go.transform.SetParent(_scrollRect.content, false);
            // Behind the nodes.
            go.transform.SetAsFirstSibling();

            // For nodes at (0, 0) and (300, 300), the line is centred at (150, 150), is about
            // 424.3 long and is turned 45 degrees.
            Vector2 delta = to.anchoredPosition - from.anchoredPosition;
            RectTransform edge = go.transform as RectTransform;
            edge.anchoredPosition = (from.anchoredPosition + to.anchoredPosition) / 2f;
            edge.sizeDelta = new Vector2(delta.magnitude, _edgeThickness);
            edge.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(delta.y, delta.x) * 180f / Mathf.PI);

            Image image = go.GetComponent<Image>();
            image.color = _edgeColor;
            return image;
        }

        private List<string> GetEdgeKeys(string personId)
        {
            List<string> keys = new List<string>();
            foreach (string key in _edges.Keys)
            {
                // Each half of the key is compared whole, so an id "a" does not match the key
                // "ab;c".
                if (System.Array.IndexOf(key.Split(';'), personId) != -1)
                {
                    keys.Add(key);
                }
            }
            return keys;
        }

        /// <summary>
        /// Nodes without a ToolIconAnimator get one.
        /// </summary>
        private ToolIconAnimator GetAnimator(string personId)
        {
            TargetPersonBookmark node;
            if (!_nodes.TryGetValue(personId, out node))
            {
                return null;
            }

            ToolIconAnimator animator = node.GetComponent<ToolIconAnimator>();
            return animator != null ? animator : node.gameObject.AddComponent<ToolIconAnimator>();
        }

        private IEnumerator MoveContent(Vector2 target)
        {
            Vector2 start = _scrollRect.content.anchoredPosition;
            // Time grows by each frame's delta; with a zero duration the loop never runs and the
            // last line snaps straight to the target.
            for (float time = 0; time < _centeringDuration; time += Time.deltaTime)
            {
                _scrollRect.content.anchoredPosition = Vector2.Lerp(start, target, time / _centeringDuration);
                yield return null;
            }
            // The last interpolation fraction stays below 1, so the target is set exactly here.
            _scrollRect.content.anchoredPosition = target;
        }

        private IEnumerator ScaleNode(Transform node, Vector3 from, Vector3 to, float time)
        {
            // Same per-frame interpolation as MoveContent; a time of zero or less just sets the
            // final scale.
            for (float elapsed = 0; elapsed < time; elapsed += Time.deltaTime)
            {
                node.localScale = Vector3.Lerp(from, to, elapsed / time);
                yield return null;
            }
            node.localScale = to;
        }
    }
}
