/*
 * Builds a force-directed graph of website nodes around a pinned central panel and animates how it
 * grows. CreateNewGraph pins a heavy central node and adds five or six tier-1 nodes with one or
 * two subnodes each. It records each tier-1 node's edge objects in _edges and its subnode objects
 * in _subnodes, under the same index the node has in Nodes. Update hands the physics layout to
 * InfluencerGraphRenderer every frame. The first DrawExtendingGraphEdge call switches that off and
 * grows every edge line in turn, fading in each target node and starting its counters.
 * ResetAnimated shrinks and fades everything, destroys it and builds a new graph.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EpForceDirectedGraph.cs;
using Orwell.Applications;

public class InfluencerGraphPresenter : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start; InfluencerGraphRenderer reads Edges through it, so only one presenter
	/// should be active.
	/// </summary>
	public static InfluencerGraphPresenter Instance;

	public InfluencerNewsWebsiteNode WebsiteNodePrefab;
	public InfluencerNewsWebsiteNode SocialNodePrefab;
	
	public GameObject EdgePrefab;
	public Transform NodeParent;
	public GameObject MiddlePanel;

	[SerializeField] private float _stiffness = 40;
	[SerializeField] private float _repulsion = 1000;
	[SerializeField] private float _damping = 0.25f;

	/// <summary>
	/// Holds the nodes made by CreateNode, in creation order; the central node is never added, so
	/// Nodes[i] is tier-1 node i after CreateNewGraph.
	/// </summary>
	public List<Node> Nodes = new List<Node>();
	/// <summary>
	/// Maps every physics edge to the UI line object that InfluencerGraphRenderer places, stretches
	/// and rotates each frame.
	/// </summary>
	public Dictionary<Edge, GameObject> Edges = new Dictionary<Edge, GameObject>();

	private enum WebsiteNodeType {
		Timelines, Blabber, PeoplesVoice, Album, Social, Unknown,
	}

	public static readonly string CENTRAL_NODE_LABEL = "central_node";
	private static readonly int MAX_TIER_1_NODE_COUNT = 6;

	public Sprite BlabberSprite;
	public Sprite TimelinesSprite;
	public AnimationCurve ScaleAnimationCurve;
	public AnimationCurve LineExtendingSpeed;

	private Graph mGraph;
	private InfluencerGraphRenderer mRenderer;
	private ForceDirected2D mGraphPhysics;
	private Node mBaseNode;

	private Coroutine mNodeCreationRoutine;
	private List<Coroutine> _extendingLineAnimations;

	/// <summary>
	/// Counts the edge routines started since the last CreateNewGraph; each routine claims the
	/// current value as its tier-1 index and then increments it.
	/// </summary>
	private int _extendedEdgeCount;
	private List<GameObject> _centerNodeEdges;
	/// <summary>
	/// One list per tier-1 index: element 0 is the line from the centre to that node, and element k
	/// is the line to _subnodes[index][k-1].
	/// </summary>
	private List<GameObject>[] _edges;
	private List<GameObject>[] _subnodes;

	private int _tier1NodesCreatedCount;
	private List<Transform> _lineMaskObjects;

	private void Start()
	{
		Instance = this;

		// NodeParent's parent must be a RectTransform, or the cast yields null and this line
		// throws.
		var size = (NodeParent.parent as RectTransform).sizeDelta;
		
		mGraph = new Graph();
        // The panel size, reduced by fixed amounts, and the central label are handed to the
        // physics along with the serialized spring settings.
        mGraphPhysics = new ForceDirected2D(
			mGraph, 
			_stiffness, 
			_repulsion, 
			_damping, 
			CENTRAL_NODE_LABEL, 
			size.x - 210, 
			size.y - 314);
        mRenderer = new InfluencerGraphRenderer(mGraphPhysics);

		// Both arrays have MAX_TIER_1_NODE_COUNT slots, which is the largest count CreateNewGraph
		// can draw.
		_edges = new List<GameObject>[MAX_TIER_1_NODE_COUNT];
		_subnodes = new List<GameObject>[MAX_TIER_1_NODE_COUNT];
        _centerNodeEdges = new List<GameObject>();
	}

    [ContextMenu("Create new Graph")]
    public void CreateNewGraph()
    {
        // Re-enables Update, which an earlier line-extending routine may have switched off.
        enabled = true;

        _extendedEdgeCount = 0;

        CreateBaseNode();

        // Random.Range with ints excludes the upper bound, so this is 5 + 0 or 5 + 1, giving five
        // or six tier-1 nodes.
        _tier1NodesCreatedCount = (MAX_TIER_1_NODE_COUNT - 1) + Random.Range(0, 2);

        for (int i = 0; i < _tier1NodesCreatedCount; i++)
        {
            _edges[i] = new List<GameObject>();
            _subnodes[i] = new List<GameObject>();

            // The line to the tier-1 node goes in first at index 0. The inner loop bound is
            // redrawn on each pass, so one or two subnode lines follow.
            _edges[i].Add(CreateNode(WebsiteNodeType.Social));

            // create random subnodes
            for (int j = 0; j < Random.Range(1, 3); j++)
                _edges[i].Add(CreateSubNode(i));
        }
    }

	private void Update()
	{
		if (UploadTimeDimension.Pause) return;

		// Advances the physics by a fixed step of 0.4 per frame, not by frame time, and redraws; a
		// pause freezes the layout.
		mRenderer.Draw(0.4f);
	}

	private void CreateBaseNode()
	{
		// The huge mass, together with pinning, keeps the central node at the origin while the
		// other nodes settle around it.
		NodeData data = new NodeData()
		{
			initialPostion = new FDGVector3(0, 0, 0),
			label = CENTRAL_NODE_LABEL,
			obj = MiddlePanel,
			mass = 1000000
		};

		mBaseNode = mGraph.CreateNode(data);
		mBaseNode.Pinned = true;
	}


    public void ResetGraph()
    {
        if (mNodeCreationRoutine != null)
            StopCoroutine(mNodeCreationRoutine);

        DeleteNodes();
    }

    public void ResetAnimated()
    {
        StartCoroutine(ResetRoutine());
    }

    IEnumerator ResetRoutine()
    {
        if (mNodeCreationRoutine != null)
            StopCoroutine(mNodeCreationRoutine);

		// The 0.5 s edge fade runs alongside the 1 s node shrink; only the shrink is awaited, so
		// the fade has already finished when the graph is destroyed.
		StartCoroutine(FadeAllEdges(0.5f));
		yield return StartCoroutine(ScaleAllNodes(1));

        ResetGraph();

        CreateNewGraph();
    }

	private void ReparentChildrenToParent(Transform t, string filter)
	{
		// Walks the children backwards because SetParent removes a child from t, which would shift
		// the indices of a forward loop.
		for (int i = t.childCount - 1; i >= 0; i--)
		{
			var child = t.GetChild(i);
			if (child.name.StartsWith(filter))
			{
				// Matching children move up to t's parent as the first sibling, so they draw
				// behind later siblings, and are recorded for deletion.
				child.SetParent(t.parent);
				child.SetAsFirstSibling();
				child.gameObject.SetActive(true);
				_lineMaskObjects.Add(child);
			}
		}
	}

	public void CreateDocumentGraphNode(string newDocumentId, long stateId)
    {
        // Ignores both arguments and adds a random batch of nodes attached to the central node.
        StartCoroutine(CreateGraphNodes());
    }

	public IEnumerator CreateGraphNodes()
	{
		// just create some random nodes
		for (int i = 0; i < Random.Range(3,6); i++)
		{
			yield return null;
			CreateSubNode();
		}
	}

	public IEnumerator CreateDocumentGraphNodeRoutine(string newDocumentId)
	{
		// determine node type
		var nodeType = GetNodeType(newDocumentId);
		
		CreateNode(nodeType, newDocumentId);

		for (int i = 0; i < Random.Range(1,3); i++)
		{
			yield return null;
			CreateSubNode();
		}
	}

	public void DrawExtendingGraphEdge(int minuteDuration, long influencerGraphDocumentNodeId, string targetDocumentId)
	{
		StartCoroutine(DrawExtendingGraphEdgeRoutine());

		// The call that makes the count 1 also queues the remaining tier-1 lines, so all branches
		// start to grow together.
		if (_extendedEdgeCount == 1)
			StartCoroutine(WaitAndExtendOtherLines());
	}

	private IEnumerator WaitAndExtendOtherLines()
	{
		// Waits one frame; each routine started below claims the next index through
		// _extendedEdgeCount.
		yield return null;
		
		for (int i = _extendedEdgeCount; i < _tier1NodesCreatedCount; i++)
			StartCoroutine(DrawExtendingGraphEdgeRoutine());
	}

	private void ReplaceNodeSprite(GameObject node, WebsiteNodeType type)
	{
		var image = node.GetComponent<Image>();
		// Blabber gets its own sprite and every other type gets the Timelines sprite; the node is
		// then resized to a fixed size and its first child is shown.
		image.sprite = (type == WebsiteNodeType.Blabber) ? BlabberSprite : TimelinesSprite;
		(node.transform as RectTransform).sizeDelta = new Vector2(321, 285);
		node.transform.GetChild(0).gameObject.SetActive(true);
	}


	/// <summary>
	/// Same sequence as the parameterless routine, but every line uses the given minute duration,
	/// the progress is logged, and no counter animation starts.
	/// </summary>
	public IEnumerator DrawExtendingGraphEdgeRoutine(int minuteDuration, long influencerGraphDocumentNodeId, string targetDocumentId)
	{
		var nodeIndex = _extendedEdgeCount;

		// save all reparent line object for creation animation
		_lineMaskObjects = new List<Transform>();
		
		if (enabled)
			enabled = false;	// disable rendering for performance reasons

		_extendedEdgeCount++;

		Debug.LogError("DrawExtendingGraphEdge: " + minuteDuration + ", influencerGraphDocumentNodeId: " + influencerGraphDocumentNodeId);
		Debug.LogError("animating line: " + _centerNodeEdges[nodeIndex].gameObject.name);
		var duration = GetRealTimeDuration(minuteDuration) / 2;
		
		// first tier one node
		yield return StartCoroutine(
			ExtendLineAnimation(
				_edges[nodeIndex][0].transform as RectTransform, 
				duration,
				Nodes[nodeIndex].Data.obj, 
				false
			)
		);

		// all subnodes of the tier 1 node
		for (int i = 1; i < _edges[nodeIndex].Count; i++)
		{
			yield return StartCoroutine(
				ExtendLineAnimation(
					_edges[nodeIndex][i].transform as RectTransform, 
					duration,
					_subnodes[nodeIndex][i - 1], 
					false
				)
			);
		}
	}

	private IEnumerator DrawExtendingGraphEdgeRoutine()
	{
		var nodeIndex = _extendedEdgeCount;

		// save all reparent line object for creation animation
		_lineMaskObjects = new List<Transform>();
		
		if (enabled)
			enabled = false;	// disable rendering for performance reasons

		_extendedEdgeCount++;

        // Random.Range excludes its upper bound, so this draws 10–65 minutes. Each line takes half
        // of their real-time equivalent.
        int minuteDuration = Random.Range(10, 66);

		var duration = GetRealTimeDuration(minuteDuration) / 2;
		
		// first tier one node
		if (_extendingLineAnimations == null)
			_extendingLineAnimations = new List<Coroutine>();

        // Nodes[nodeIndex] lines up with _edges[nodeIndex] only because each tier-1 node is added to Nodes
        // in the same loop step that fills _edges[nodeIndex].
        Coroutine animationRoutine = StartCoroutine(
			ExtendLineAnimation(
				_edges[nodeIndex][0].transform as RectTransform, 
				duration,
				Nodes[nodeIndex].Data.obj, 
				false
			)
		);

        _extendingLineAnimations.Add(animationRoutine);
        // Each subnode line waits until its parent's line has finished, so a branch grows outward
        // one segment at a time.
        yield return animationRoutine;

        // start number animation
        Nodes[nodeIndex].Data.obj.GetComponent<InfluencerNewsWebsiteNode>().StartAnimation();

		// all subnodes of the tier 1 node
		for (int i = 1; i < _edges[nodeIndex].Count; i++)
		{
            // Subnode lines draw 10–95 minutes, so they can take longer than the tier-1 line.
            minuteDuration = Random.Range(10, 96);

            duration = GetRealTimeDuration(minuteDuration) / 2;

            animationRoutine = StartCoroutine(
				ExtendLineAnimation(
					_edges[nodeIndex][i].transform as RectTransform,
					duration,
					_subnodes[nodeIndex][i-1],
					false
				)
			);

            _extendingLineAnimations.Add(animationRoutine);
            yield return animationRoutine;

            // start number animation
            _subnodes[nodeIndex][i-1].GetComponent<InfluencerNewsWebsiteNode>().StartAnimation();
		}
	}

	private IEnumerator ExtendLineAnimation(RectTransform t, float duration, GameObject targetNode, bool isDocumentNode)
	{
		var elapsedTime = 0f;
		// The renderer last set this width to the real edge length, so it becomes the growth
		// target before the line collapses to zero.
		var targetLength = t.sizeDelta.x;

		t.sizeDelta = new Vector2(0, t.sizeDelta.y);
		t.GetComponent<Image>().color = Color.white;

		while (elapsedTime < duration)
		{
			if (!UploadTimeDimension.Pause)
			{
				elapsedTime += Time.deltaTime;
				// Lerp clamps at 1, so the last frame reaches full length. For example, with
				// duration 2 and elapsed 1, the width is the curve value at 0.5 times
				// targetLength.
				float percentage = Mathf.Lerp(0, 1, elapsedTime / duration);
				t.sizeDelta = new Vector2(LineExtendingSpeed.Evaluate(percentage) * targetLength, t.sizeDelta.y);
			}

			yield return null;
		}

		// get image of target node
		var nodeImage = targetNode.GetComponent<Image>();
		elapsedTime = 0;

		TextMeshProUGUI label = null;
		IncrementValueAnimation counterAnimation = null;
		
		if (isDocumentNode)
		{
			// get the labels
			label = targetNode.GetComponentInChildren<TextMeshProUGUI>();
			counterAnimation = targetNode.GetComponentInChildren<IncrementValueAnimation>();
			
			// set the children of the targetNode as child of this node
			ReparentChildrenToParent(targetNode.transform, "inverse");
		}

		// The target node's alpha fades from 0 to 1 over 0.3 s; elapsed time only advances while
		// the game is not paused.
		while(elapsedTime < 0.3f)
		{
			if (!UploadTimeDimension.Pause)
			{
				elapsedTime += Time.deltaTime;

				var currentColor = new Color(nodeImage.color.r, nodeImage.color.g, nodeImage.color.b, Mathf.Lerp(0.0f, 1.0f, elapsedTime / 0.3f));
				nodeImage.color = currentColor;

				if (isDocumentNode)
					label.color = currentColor;
			}

			yield return null;
		}

		// start counting animation
		if (isDocumentNode)
			counterAnimation.AddToTotalValue(Random.Range(1500, 8000));

		// enable raycast target
		nodeImage.raycastTarget = true;
	}

	private float GetRealTimeDuration(int minuteDuration)
	{
		return TimeTool.RealTimePerInfluencerUploadMinute * minuteDuration;
	}

	private WebsiteNodeType RotateType(WebsiteNodeType type)
	{
		// Cycles through the first four types: Timelines → Blabber → PeoplesVoice → Album →
		// Timelines. Social and Unknown exceed 3 and also wrap to Timelines.
		int intType = (int)type;
		intType++;

		if (intType > 3)
			intType = 0;

		return (WebsiteNodeType)intType;
	}

	[ContextMenu("Create sub node")]
	public void CreateSubNode()
	{
		// Despite the name, this goes through CreateNode, so the new node connects to the central
		// node and is added to Nodes.
		CreateNode(WebsiteNodeType.Social, string.Empty, true);
	}

	private WebsiteNodeType GetNodeType(string documentId)
	{
		// Checks are made in this order and the first substring found wins; an id that matches
		// none is logged and reported as Unknown.
		if (documentId.Contains("website_timelines_"))
			return WebsiteNodeType.Timelines;

		if (documentId.Contains("website_peoplesvoice_"))
			return WebsiteNodeType.PeoplesVoice;
		
		if (documentId.Contains("website_blabber_"))
			return WebsiteNodeType.Blabber;

		if (documentId.Contains("website_album_"))
			return WebsiteNodeType.Album;

		if (documentId.Contains("website_social_"))
			return WebsiteNodeType.Social;

		Debug.LogError("GetNodeType: unknown documentId '" + documentId + "'.");

		return WebsiteNodeType.Unknown;
	}

	private GameObject CreateSubNode(int connectedToNode)
	{
		var subNodeObj = Instantiate(SocialNodePrefab, NodeParent);
		subNodeObj.transform.SetAsFirstSibling();

		subNodeObj.transform.localPosition = Vector3.zero;

		NodeData data = new NodeData()
		{
			obj = subNodeObj.gameObject,
			initialPostion = new FDGVector3(0, 0, 0),
			mass = (Nodes.Count == 0) ? 7 : 1
		};

		Node subNode = mGraph.CreateNode(data);
		subNode.Pinned = true;

		var subEdge = Instantiate(EdgePrefab, NodeParent);
		subEdge.transform.SetAsFirstSibling();

		// The tier-1 node must already be in Nodes at this index; the returned line goes into
		// _edges[connectedToNode] to pair with the subnode added below.
		Edge edgeToSubNode = mGraph.CreateEdge(Nodes[connectedToNode], subNode);
		
		_subnodes[connectedToNode].Add(subNodeObj.gameObject);

		Edges.Add(edgeToSubNode, subEdge);
		subNode.Pinned = false;

		return subEdge;
	}

	private GameObject CreateNode(WebsiteNodeType nodeType, string documentId = "", bool subNode = false)
	{
		// create node and set initial position to base node
		InfluencerNewsWebsiteNode nodeObject;

		// Every type except Social, including Unknown, uses the website prefab.
		if (nodeType != WebsiteNodeType.Social)
			nodeObject = Instantiate(WebsiteNodePrefab, NodeParent);
		else
			nodeObject = Instantiate(SocialNodePrefab, NodeParent);
		
		nodeObject.transform.SetAsFirstSibling();

		nodeObject.transform.localPosition = Vector3.zero;

		NodeData data = new NodeData() { 
			obj = nodeObject.gameObject,
			initialPostion = new FDGVector3(0, 0, 0),
			mass = (Nodes.Count == 0) ? 7 : 1
		};

		Node node = mGraph.CreateNode(data);
		node.Pinned = true;

		GameObject edgeObject = Instantiate(EdgePrefab, NodeParent);
		edgeObject.transform.SetAsFirstSibling();

		// Also records the line in _centerNodeEdges, whose index matches the node's position in
		// Nodes.
		_centerNodeEdges.Add(edgeObject);

		GameObject subEdgeObject = null;
		
		switch (nodeType)
		{
			case WebsiteNodeType.Blabber:
				nodeObject.GetComponent<Image>().sprite = BlabberSprite;

				break;

			case WebsiteNodeType.Timelines:

				break;
            case WebsiteNodeType.Album:
            case WebsiteNodeType.Social:
            case WebsiteNodeType.PeoplesVoice:
                break;
		}

		Edge edge = null;
		Edge edgeToSubNode = null;

		edge = mGraph.CreateEdge(mBaseNode, node);

		if (!subNode && !string.IsNullOrEmpty(documentId))
		{
			// this is a document node - set the document link id
			nodeObject.gameObject.SetActive(false);

			var documentLink = nodeObject.GetComponent<DocumentImageButtonLink>();
			documentLink._documentLinkId = documentId;

			// make sure the link is enabled - do not remove this - the documentlink does not activate itself on canvas activation
			nodeObject.gameObject.SetActive(true);
		}

		Nodes.Add(node);
		Edges.Add(edge, edgeObject);

		if (edgeToSubNode != null)
			Edges.Add(edgeToSubNode, subEdgeObject);

		node.Pinned = false;

		return edgeObject;
	}

	private void UpdatePhysicsValues()
	{
		// With 0 nodes the current repulsion is kept. For example, 3 nodes set it to 125000, and
		// then all three values are pushed to the physics.
		if (Nodes.Count == 1)
			_repulsion = 550000;
		else if (Nodes.Count == 2)
			_repulsion = 400000;
		else if (Nodes.Count > 2)
			_repulsion = 125000;

		mGraphPhysics.Damping = _damping;
		mGraphPhysics.Repulsion = _repulsion;
		mGraphPhysics.Stiffness = _stiffness;
	}

	[ContextMenu("Delete nodes")]
	public void DeleteNodes()
	{
		// Only the objects in Nodes are destroyed, so the MiddlePanel behind the central node
		// survives a reset.
		for (int i = 0; i < Nodes.Count; i++)
			Destroy(Nodes[i].Data.obj);

		Nodes.Clear();

		var edges = Edges.Values.ToList();

		if (_extendingLineAnimations != null)
		{
			// Stops the line growth before its lines are destroyed below.
			for (int i = 0; i < _extendingLineAnimations.Count; i++)
				StopCoroutine(_extendingLineAnimations[i]);

            _extendingLineAnimations.Clear();
		}

		for (int i = 0; i < edges.Count; i++)
            Destroy(edges[i]);

		Edges.Clear();

		for (int i = 0; i < _subnodes.Length; i++)
		{
			if (_subnodes[i] != null)
			{
				for (int j = 0; j < _subnodes[i].Count; j++)
					Destroy(_subnodes[i][j]);

				_subnodes[i].Clear();
			}
        }

        _centerNodeEdges.Clear();

		// Also removes the central node, which the next CreateNewGraph creates again.
		mGraph.Clear();

		if (_lineMaskObjects != null)
		{
			for (int i = 0; i < _lineMaskObjects.Count; i++)
				Destroy(_lineMaskObjects[i]);
		}
	}

	IEnumerator ScaleAllNodes(float time)
	{
		float i = 0;
		// i advances by deltaTime / time each frame, so the loop runs for about `time` seconds and
		// ignores the pause.
		float rate = 1 / time;
		Vector3 start = Vector3.one;
		Vector3 end = Vector3.zero;

		while (i < 1)
		{
			var scale = ScaleAnimationCurve.Evaluate(i);

			for (int j = 0; j < Nodes.Count; j++)
				Nodes[j].Data.obj.transform.localScale = Vector3.Lerp(start, end, scale);

			for (int j = 0; j < MAX_TIER_1_NODE_COUNT; j++)
			{
				var subnodes = _subnodes[j];

				if (subnodes != null)
					for (int k = 0; k < subnodes.Count; k++)
						subnodes[k].transform.localScale = Vector3.Lerp(start, end, scale);
			}
			
			i += Time.deltaTime * rate;
			yield return null;
		}
	}

	IEnumerator FadeAllEdges(float time)
	{
		float i = 0;
		float rate = 1 / time;

		List<Image> images = new List<Image>();
		// Takes a snapshot of the lines at start; the null checks below skip images destroyed
		// during the fade.
		var edges = Edges.Values.ToList();

		foreach (var e in edges)
			images.Add(e.GetComponent<Image>());

		Color end = Color.white;
		end.a = 0;

		// fade all images
		while (i < 1)
		{
			for (int j = 0; j < images.Count; j++)
			{
				if (images[j] != null)
					images[j].color = Color.Lerp(Color.white, end, ScaleAnimationCurve.Evaluate(i));
			}

			i += Time.deltaTime * rate;
			yield return null;
		}

		// fully fade all images
		for (int j = 0; j < images.Count; j++)
		{
			if (images[j] != null)
				images[j].color = end;
		}
	}
}
