/*
 * Keeps a static map from each opened document's id to the document it was opened from, and
 * rebuilds breadcrumb trails by walking that map backwards. Clear must run first, because the map
 * starts null.
 */
using System.Collections.Generic;
using Orwell.Documents;

public class InsiderBreadcrumbNavigation
{
    public static Dictionary<string, InsiderDocument> _documentIndex;

    public static void Clear()
    {
        _documentIndex = new Dictionary<string, InsiderDocument>();
    }

    public static bool HavePathForDocument(string documentId)
    {
        return _documentIndex.ContainsKey(documentId);
    }

    public static void AddDocumentComingFromToPath(InsiderDocument to, InsiderDocument from)
    {
        _documentIndex.Add(to._id, from);
    }

    public static List<InsiderDocument> GetPathToDocument(string id)
    {
        List<InsiderDocument> path = new List<InsiderDocument>();
        var nextId = id;
        // Each step puts the parent at the front and moves on to the parent's id. With C→B and B→A
        // stored, id C yields [A, B]. A null parent ends the walk.
        while (_documentIndex.ContainsKey(nextId))
        {
            var document = _documentIndex[nextId];
            if (document != null)
            {
                path.Insert(0, document);
                nextId = document._id;
            }
            else
            {
                break;
            }
        }
        return path;
    }

    public static string GetContainingFolderName(string documentId)
    {
        var path = GetPathToDocument(documentId);
        return path != null && path.Count > 0 ? path[path.Count - 1].DisplayName : string.Empty;
    }
}
