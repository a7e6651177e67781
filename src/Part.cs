/*
 * A course piece linked to its neighbours through objectPrev and objectNext. Each frame, a piece
 * with a predecessor snaps its connectorPrev onto the predecessor's connectorNext, so moving one
 * piece drags the rest of the chain along. Start hides its obstacles and, when connectorNext
 * exists, attaches an add-part button that splices a new basePart after this piece.
 */
using UnityEngine;
using UnityEngine.UI;

public class Part : MonoBehaviour
{
    public bool canDelete = true;
    public bool canChange = true;

    public Transform connectorPrev;
    public Transform connectorNext;

    public Part objectPrev;
    public Part objectNext;

    public Renderer m_renderer;

    public GameObject[] obstacles;

    private void Awake()
    {
        // Only fills m_renderer when the Inspector left it empty.
        if (m_renderer == null) m_renderer = GetComponent<Renderer>();
    }

    private void Start()
    {
        for (int i = 0; i < obstacles.Length; i++)
        {
            obstacles[i].SetActive(false);
        }

        if (connectorNext == null) return;

        GameObject g = Instantiate(PartEditor.I.addPartButton);
        g.transform.SetParent(connectorNext);
        g.transform.localPosition = Vector3.up * 2;

        g.transform.GetChild(0).gameObject.GetComponent<Button>().onClick.AddListener(() => { AddPartAfter(); });
    }

    private void Update()
    {
        if (objectPrev != null) Set(objectPrev);
    }

    public void Set(Part p)
    {
        // The rotation is the predecessor's connectorNext rotation followed by this piece's
        // connectorPrev local angles.
        transform.rotation = p.connectorNext.rotation * Quaternion.Euler(new Vector3(0, 0, 0) + connectorPrev.localEulerAngles);

        // Subtracting the world offset from pivot to connectorPrev puts connectorPrev exactly on
        // p.connectorNext. Rotation is set first because that offset depends on it.
        transform.position = p.connectorNext.position - (transform.TransformPoint(connectorPrev.localPosition) - transform.position);
    }

    public void DeactivateObstacles()
    {
        for (int i = 0; i < obstacles.Length; i++)
        {
            obstacles[i].SetActive(false);
        }
    }

    public void Selected(bool b)
    {
        if (b) m_renderer.material = PartEditor.I.mat_selected;
        else m_renderer.material = PartEditor.I.mat_normal;
    }

    void AddPartAfter()
    {
        GameObject g = Instantiate(PartEditor.I.basePart);

        Part p = g.GetComponent<Part>();
        // The new piece goes between this one and objectNext, which must not be null here.
        objectNext.objectPrev = p;
        p.objectNext = objectNext;

        objectNext = p;
        p.objectPrev = this;

        PartEditor.I.RedoCoursePlacement();
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        if (connectorPrev != null) Gizmos.DrawLine(connectorPrev.position, connectorPrev.position + connectorPrev.forward);
        Gizmos.color = Color.green;
        if (connectorNext != null) Gizmos.DrawLine(connectorNext.position, connectorNext.position + connectorNext.forward);
    }
}
