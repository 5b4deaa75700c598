/*
 * Keeps a central in-scene registry of the game's content, looked up by ID. Website documents,
 * insider documents, online presences, insider devices and mails each live in an English and a
 * German dictionary, while persons, changeable texts, data chunks and chats have no language
 * split. Callers reach the component through GetInstance, register and unregister objects with the
 * Add and Remove overloads, and read them back through getters that log a warning and return null
 * on a miss. Private language switch helpers pick the English or German dictionary, and their
 * parameterless forms use the current GameLanguage. Replaced websites are tracked in an old-to-new
 * ID map that document lookups follow. Data chunks are grouped by ID so every UI copy of a chunk
 * can be marked, coloured or unlocked together, and flow states can record requests for chunks
 * whose UI doesn't exist yet.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Orwell.Documents;

[Serializable]
public class Cosmos : MonoBehaviour
{
    /// <summary>
    /// Persons keyed by Person.Id, shared by both languages and filled by Add(Person).
    /// </summary>
    public DictionaryStringPerson _persons;

    /// <summary>
    /// Groups every ChangeableText registered under the same ID into one ChangeableTextData list,
    /// shared by both languages.
    /// </summary>
    public DictionaryStringChangeableTextData _changeableTexts;

    /// <summary>
    /// German website documents, returned by GetDocuments for GameLanguage.Type.De; _documentsEng
    /// holds the English ones.
    /// </summary>
    public DictionaryStringDocument _documentsGer;
		
    public DictionaryStringDocument _documentsEng;
    
    public DictionaryStringInsiderDocument _insiderDocumentsEng;

    public DictionaryStringInsiderDocument _insiderDocumentsGer;

    /** Links to updated documents - the key is the old ID. */
    private Dictionary<string, string> _documentUpdate;

    public DictionaryStringPresence _presencesEng;

    public DictionaryStringPresence _presencesGer;

    public DictionaryStringDevice _devicesEng;

    public DictionaryStringDevice _devicesGer;

    /// <summary>
    /// Mails keyed by their numeric MailId; GetMails picks this one for English and _mailsDe for
    /// German.
    /// </summary>
    public DictionaryLongMail _mailsEn;
	
    public DictionaryLongMail _mailsDe;

    /// <summary>
    /// Keyed by chunk ID; each ChunkData holds every DataChunk component sharing that ID, plus any
    /// unlock or conflicting-insert request recorded before those components were registered.
    /// </summary>
    public DictionaryStringChunkData _dataChunks;
    
    //contains chats which are generated when dialog data chunks are in the dataset
    private Dictionary<string, Chat> _chats;

    /// <summary>
    /// Cached result of the scene search in GetInstance.
    /// </summary>
    private static Cosmos _instance = null;
    
    public static Cosmos GetInstance()
    {
        // Unity's bool conversion treats an unassigned or destroyed component as false, so the
        // scene is searched again in those cases; when no Cosmos exists, null is returned and the
        // next call searches again.
        if (!_instance) _instance = (Cosmos)FindObjectOfType(typeof(Cosmos));

        return _instance;
    }

    /// <summary>
    /// Creates the two runtime-only maps; before Awake has run, GetDocument and GetInsiderDocument
    /// skip the update map through their null checks and GetChat returns null.
    /// </summary>
    void Awake()
    {
        _chats = new Dictionary<string, Chat>();
        _documentUpdate = new Dictionary<string, string>();
    }

    /// <summary>
    /// Registers a website document under d._id in the given language's dictionary; a null key or
    /// duplicate ID is caught and logged as a warning, so the caller carries on.
    /// </summary>
    public void Add(Document d, GameLanguage.Type language)
    {
        try
        {
            GetDocuments(language).Add(d._id, d);
        }
        catch (ArgumentNullException)
        {
            Debug.LogWarning("Cosmos: Could not add an document, key is null.");
        }
        catch (ArgumentException)
        {
            Debug.LogWarning("Cosmos: Could not add document, an element with key = \"" + d._id + "\" already exists.");
        }
    }

    /// <summary>
    /// Makes the website newId the successor of oldId: links are redirected to the new page, the
    /// old page is flagged as updated and hidden from bookmarks, and the old-to-new mapping is
    /// recorded so later GetDocument(oldId) calls return the new page. Discovered chunks carry
    /// over, and link colours are updated when fast-forwarding or when the new page was already
    /// viewed.
    /// </summary>
    public void ReplaceDocument(string oldId, string newId)
    {
        // Current day ID is a special case, don't check for updates during it.
        bool ignoreUpdate = oldId == newId;
        // Looked up with updates followed, so if oldId was already replaced earlier, oldDoc is the
        // page it currently points to rather than the first page stored under oldId.
        Website oldDoc = GetDocument(oldId, false) as Website;
        Website newDoc = GetDocument(newId, ignoreUpdate) as Website;
        // Both lookups use the current language, and a document that isn't a Website fails the
        // cast and also counts as not found here.
        if (newDoc == null || oldDoc == null)
        {
            Debug.LogError("Error while ReplaceDocument, either the old or the new document isn't found in cosmos.");
            return;
        }
        
        // replaces links in all websites
        Orwell.Applications.HyperLink.RedirectLinks(oldId, newDoc);

        // Declare the old one outdated
        oldDoc.WasUpdated = true;
        oldDoc._reachableByBookmarks = false;

        // Set the new document forward
        newDoc.BaseId = oldId;
        // BaseId keeps only the latest predecessor, while AllBaseIds accumulates every ID this
        // page has replaced.
        newDoc.AllBaseIds.Add(oldId);
        newDoc._reachableByBookmarks = true;
        // Overwrites an existing mapping, so replacing the same oldId a second time points it at
        // the newest page.
        if (this._documentUpdate.ContainsKey(oldId))
        {
            this._documentUpdate[oldId] = newId;
        }
        else
        {
            this._documentUpdate.Add(oldId, newId);
        }

        // Reads both pages directly by ID from the current-language dictionary, without the update
        // map.
        FlagAlreadyDiscoveredChunksOnUpdatedDocument(oldId, newId);
        
        //to prevent "sudden" color changes in the hyperlinks are only marked when
        //they are not yet been seen by the player
        //note: this needs to be done after replacing the document ids,
        //since the updated link needs to be associated with the new documend's id in the cosmos
        bool markLinksFast = FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode;
        if (markLinksFast)
        {
            newDoc.FlagAllLinksOfWebsiteAsVisited();
        }

        // Only when the player has already viewed the new page are the old ID's links recoloured
        // and flagged visited.
        if (newDoc.WasViewed)
        {
            // Update the link group's color.
            Orwell.Applications.HyperLink.UpdateColorOfLinkGroup(oldId, false);
            Orwell.Applications.HyperLink.FlagAllLinksOfIdVisited(oldId);
        }
    }

    /// <summary>
    /// Copies the discovered state from the old page's chunks to the new page's chunks with the
    /// same chunk ID, including chunks on inactive child objects. Every new chunk that matches a
    /// discovered old chunk is flagged, so duplicates on the new page all count as discovered;
    /// undiscovered old chunks change nothing.
    /// </summary>
    private void FlagAlreadyDiscoveredChunksOnUpdatedDocument(string oldDocId, string newDocId) {
        DataChunk[] oldChunks =
         GetDocuments()[oldDocId].GetComponentsInChildren<DataChunk>(true);
        DataChunk[] newChunks =
         GetDocuments()[newDocId].GetComponentsInChildren<DataChunk>(true);

        for(int i = 0; i < oldChunks.Length; i++) {
            DataChunk oldChunk = oldChunks[i];
            if(oldChunk.WasDiscovered) {
                for(int j = 0; j < newChunks.Length; j++) {
                    DataChunk newChunk = newChunks[j];
                    if(newChunk.Id == oldChunk.Id) {
                        newChunk.FlagChunkAsDiscovered();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as the document overload, keyed by the numeric MailId in the given language's
    /// mail dictionary.
    /// </summary>
    public void Add(Mail mail, GameLanguage.Type language)
    {
        try
        {
			Debug.Log ("adding a mail: " + mail.name);
            GetMails(language).Add(mail.MailId, mail);
        }
        catch (ArgumentNullException)
        {
            Debug.LogWarning("Cosmos: Could not add a mail, key is null.");
        }
        catch (ArgumentException)
        {
            Debug.LogWarning("Cosmos: Could not add mail, mail with key = \"" + mail.MailId + "\" already exists.");
        }
    }

    /// <summary>
    /// Keyed by _id in the given language's insider-document dictionary; failures are logged like
    /// the other Add overloads.
    /// </summary>
    public void Add(InsiderDocument insiderDocument, GameLanguage.Type language)
    {
        try
        {
			Debug.Log ("adding an insider document: " + insiderDocument.name);
            GetInsiderDocuments(language).Add(insiderDocument._id, insiderDocument);
        }
        catch (ArgumentNullException)
        {
            Debug.LogWarning("Cosmos: Could not add an insiderDocument, key is null.");
        }
        catch (ArgumentException)
        {
            Debug.LogWarning("Cosmos: Could not add insiderDocument, insiderDocument with key = \"" + insiderDocument._id + "\" already exists.");
        }
    }

    /// <summary>
    /// Keyed by _id per language; Remove(OnlinePresence) later uses the presence's own _language to
    /// find the same dictionary.
    /// </summary>
    public void Add(OnlinePresence p, GameLanguage.Type language)
    {
        try
        {
            GetPresences(language).Add(p._id, p);
        }
        catch (ArgumentNullException)
        {
            Debug.LogWarning("Cosmos: Could not add an OnlinePresence, key is null.");
        }
        catch (ArgumentException)
        {
            Debug.LogWarning("Cosmos: Could not add OnlinePresence, an element with key = \"" + p._id + "\" already exists.");
        }
    }

    public void Add(InsiderDevice d, GameLanguage.Type language)
    {
        try
        {
            GetInsiderDevices(language).Add(d._id, d);
        }
        catch (ArgumentNullException)
        {
            Debug.LogWarning("Cosmos: Could not add an insider device, key is null.");
        }
        catch (ArgumentException)
        {
            Debug.LogWarning("Cosmos: Could not add insider device, an element with key = \"" + d._id + "\" already exists.");
        }
    }

    /// <summary>
    /// Persons have no language split, so they go straight into _persons.
    /// </summary>
    public void Add(Person p)
    {
        Debug.Log("Cosmos: Adding a person with id '" + p.Id + "'.");
        try
        {
            _persons.Add(p.Id, p);
        }
        catch (ArgumentNullException)
        {
            Debug.LogWarning("Cosmos: Could not add a person, key is null.");
        }
        catch (ArgumentException)
        {
            Debug.LogWarning("Cosmos: Could not add person, an element with key = \"" + p.Id + "\" already exists.");
        }
    }
    
	/// <summary>
	/// Collects every ChangeableText sharing an ID. A slot that compares equal to null, as a
	/// destroyed Unity object does, is reused before the list grows, so a list [t1, null] receives
	/// the new text at index 1 instead of growing to three entries. An unknown ID starts a new
	/// single-item list.
	/// </summary>
	public void Add(ChangeableText text)
	{
        Debug.Log("Cosmos: Adding a person with id '" + text.Id + "'.");
        try
        {
            ChangeableTextData allTexts;
            if (_changeableTexts.TryGetValue(text.Id, out allTexts))
            {
                for (int i = 0; i < allTexts._texts.Count; i++)
                {
                    if (allTexts._texts[i] == null)
                    {
                        allTexts._texts[i] = text;
                        return;
                    }
                }
                // only if there is no currently null object
                allTexts._texts.Add(text);
            }
            else
            {
                allTexts = new ChangeableTextData();
                allTexts._texts = new List<ChangeableText>();
                allTexts._texts.Add(text);
                _changeableTexts.Add(text.Id, allTexts); 
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogWarning("Cosmos: Could not add a ChangeableText, key is null.");
        }
        catch (ArgumentException)
        {
            Debug.LogWarning("Cosmos: Could not add ChangeableText, an element with key = \"" + text.Id + "\" already exists.");
        }
	}

    /// <summary>
    /// A chat whose ID is already registered is skipped silently and the first one stays; only a
    /// null ID reaches the catch.
    /// </summary>
    public void Add(Chat chat)
    {
        try
        {
            Debug.Log("Cosmos: adding a chat with id '" + chat._id + "'.");
            if (!_chats.ContainsKey(chat._id))
            {
                _chats.Add(chat._id, chat);
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogWarning("Cosmos: Could not add a chat, key is null.");
        }
    }

    /// <summary>
    /// Several DataChunk components can share one ID; they are appended to the same ChunkData,
    /// which may already exist as a placeholder created by RequestDataChunkUnlock or
    /// RequestConflictingChunkMarkInserted.
    /// </summary>
    public void Add(DataChunk dataChunk)
    {
        try
        {
            Debug.Log("Cosmos: adding a data chunk with id '" + dataChunk.Id + "'.");
            ChunkData allChunks;
            if (_dataChunks.TryGetValue(dataChunk.Id, out allChunks))
            {
                allChunks.Chunks.Add(dataChunk);
            }
            else
            {
                allChunks = new ChunkData();
                allChunks.Chunks.Add(dataChunk);
                _dataChunks.Add(dataChunk.Id, allChunks); 
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogWarning("Cosmos: Could not add a dataChunk, key is null.");
        }
        catch (ArgumentException)
        {
            Debug.LogWarning("Cosmos: Could not add dataChunk, an element with key = \"" + dataChunk.Id + "\" already exists.");
        }
    }

    /// <summary>
    /// Removes from the dictionary of the document's own language rather than the current one.
    /// </summary>
    public void Remove(Document d)
    {
        this.GetDocuments(d.Language).Remove(d._id);
        Debug.Log("Cosmos: Removing document '" + d.ToString() + "'.");
    }

    public void Remove(InsiderDocument d)
    {
        this.GetInsiderDocuments(d.Language).Remove(d._id);
        Debug.Log("Cosmos: Removing insider document '" + d.ToString() + "'.");
    }

    public void Remove(InsiderDevice d)
    {
        this.GetInsiderDevices(d._language).Remove(d._id);
        Debug.Log("Cosmos: Removing insider device '" + d.ToString() + "'.");
    }

    /// <summary>
    /// Removes one component from its ID group. The ChunkData entry stays even when its list
    /// becomes empty, keeping any recorded unlock or insert request; GetDataChunks then treats the
    /// empty list as not found.
    /// </summary>
    public void Remove(DataChunk dataChunk)
    {
        try
        {
            ChunkData allChunks;
            if (_dataChunks.TryGetValue(dataChunk.Id, out allChunks))
            {
                Debug.Log("Cosmos: Removing data chunk with id '" + dataChunk.Id + "'.");
                allChunks.Chunks.Remove(dataChunk);

                //this is something seemingly clunky, but if one shuts off the data chunk ui component manually,
                //this will not lead to unity destroying the object and there becomes a 'fake null' entry in the lists
                allChunks.Chunks.RemoveAll(item => item == null);
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogWarning("Cosmos: Could not remove dataChunk, key is null.");
        }
    }

    public void Remove(Person person)
    {
        Debug.Log("Cosmos: Removing person with id '" + person.Id + "'.");
        _persons.Remove(person.Id);
    }

    public void Remove(OnlinePresence op)
    {
        Debug.Log("Cosmos: Removing online presence with id '" + op.ToString() + "'.");
        GetPresences(op._language).Remove(op._id);
    }

    public void Remove(Mail mail)
    {
        Debug.Log("Cosmos: Removing mail with id '" + mail.MailId + "'.");
        GetMails(mail.Language).Remove(mail.MailId);
    }

    /// <summary>
    /// Uses the current game language.
    /// </summary>
    public OnlinePresence GetOnlinePresence(string id)
    {
        return GetOnlinePresence(id, GameLanguage.GetInstance().Language);
    }

    /// <summary>
    /// Returns null with a warning when the ID is missing; a null ID is logged as an error and also
    /// yields null.
    /// </summary>
    public OnlinePresence GetOnlinePresence(string id, GameLanguage.Type language)
    {
        OnlinePresence presence = null;
        try
        {
            if (!this.GetPresences(language).TryGetValue(id, out presence))
            {
                Debug.LogWarning("Cosmos: Couldn't find a Webpresence with id: " + id);
                return null;
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogError("Cosmos: ID of webpresence is null.");
        }
		
		return presence;
    }

    /// <summary>
    /// Looks up a website document in the current language. Unless ignoreUpdates is set, an ID
    /// replaced via ReplaceDocument is redirected one step to its successor and the target isn't
    /// looked up in the map again, so with A replaced by B and B by C, asking for A returns B.
    /// Returns null when the language has no dictionary or the ID is missing.
    /// </summary>
    public Document GetDocument(string id, bool ignoreUpdates = false)
    {
        // Follow a "nondestructive link" if necessary.
        string linkId = (_documentUpdate != null && !ignoreUpdates && _documentUpdate.ContainsKey(id))
         ? _documentUpdate[id] : id;

        DictionaryStringDocument documents = GetDocuments();
        
        if (documents == null)
            return null;
        
        Document document = null;
        try
        {
            if (!documents.TryGetValue(linkId, out document))
            {
                Debug.LogWarning("Cosmos: Couldn't find a Document with id: " + linkId);
                return null;
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogError("Cosmos: ID of document is null.");
        }
		
		return document;
    }

    /// <summary>
    /// Searches the document kinds in a fixed order: website (current language, following updates),
    /// insider document, chat, then mail with the ID parsed as a 64-bit number, so "42" finally
    /// becomes GetMail(42). The first hit wins and each miss along the way logs its own warning; a
    /// non-numeric ID ends in a caught FormatException and null.
    /// </summary>
    public Document GetGenericDocument(string documentId)
    {
        // it doesn't really matter if it is the current version or an older version of the website document here, since
        // it only gets checked if it is in the cosmos at all
        Document document = GetDocument(documentId); 
        if (document == null)
        {
            document = GetInsiderDocument(documentId);
            if (document == null)
            {
                document = GetChat(documentId);

                if (document == null)
                {
                    try
                    {
                        document = GetMail(Convert.ToInt64(documentId));
                    }
                    catch (FormatException)
                    {
                        Debug.LogWarning("'" + documentId + "' is no valid mail id, couldn't convert");
                    }
                }
            }  
        }
        return document;
    }

    /// <summary>
    /// Narrower form of GetGenericDocument that stops after the website and insider-document
    /// lookups.
    /// </summary>
    public Document GetWebsiteOrInsiderDocument(string documentId) {
        Document document = GetDocument(documentId);
        if(document == null) {
            document = GetInsiderDocument(documentId);
        }
        return document;
    }

    /// <summary>
    /// Unlike GetDocument, this always follows the update map one step, and it reads the current
    /// language's insider documents.
    /// </summary>
    public InsiderDocument GetInsiderDocument(string id)
    {
        string linkId = (_documentUpdate != null && _documentUpdate.ContainsKey(id)) ? _documentUpdate[id] : id;
        DictionaryStringInsiderDocument documents = GetInsiderDocuments();
        if (documents == null)
            return null;
        InsiderDocument document = null;
        try
        {
            if (!documents.TryGetValue(linkId, out document))
            {
                Debug.LogWarning("Cosmos: Couldn't find an insider document with id: " + linkId);
                return null;
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogError("Cosmos: ID of document is null.");
        }
		
		return document;
    }
    
    /// <summary>
    /// Same lookup for an explicit language; the update map is shared by both languages.
    /// </summary>
    public InsiderDocument GetInsiderDocument(string id, GameLanguage.Type language)
    {
        string linkId = (_documentUpdate != null && _documentUpdate.ContainsKey(id)) ? _documentUpdate[id] : id;
        DictionaryStringInsiderDocument documents = GetInsiderDocuments(language);
        if (documents == null)
            return null;
        InsiderDocument document = null;
        try
        {
            if (!documents.TryGetValue(linkId, out document))
            {
                Debug.LogWarning("Cosmos: Couldn't find an insider document with id: " + linkId);
                return null;
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogError("Cosmos: ID of document is null.");
        }

        return document;
    }

    /// <summary>
    /// Returns null with a warning when the current language has no mail with this ID or no mail
    /// dictionary at all.
    /// </summary>
    public Mail GetMail(Int64 id)
    {
        DictionaryLongMail mails = this.GetMails();
        
        if (mails == null)
            return null;
        
        Mail mail = null;
        try
        {
            if (!mails.TryGetValue(id, out mail))
            {
                Debug.LogWarning("Cosmos: Couldn't find a mail with id: " + id);
                return null;
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogError("Cosmos: ID of mail is null.");
        }
		
		return mail;
    }

    public Mail GetMail(Int64 id, GameLanguage.Type language)
    {
        DictionaryLongMail mails = this.GetMails(language);

        if (mails == null)
            return null;

        Mail mail = null;
        try
        {
            if (!mails.TryGetValue(id, out mail))
            {
                Debug.LogWarning("Cosmos: Couldn't find a mail with id: " + id);
                return null;
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogError("Cosmos: ID of mail is null.");
        }

        return mail;
    }

    public Person GetPerson(string id)
    {
        Person person = null;
        try
        {
            if (!_persons.TryGetValue(id, out person))
            {
                Debug.LogWarning("Cosmos: Couldn't find a Person with id: " + id);
                return null;
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogError("Cosmos: ID of Person is null.");
        }
		
		return person;
    }
    
    /// <summary>
    /// Returns the first registered component for the ID that doesn't compare equal to null,
    /// skipping destroyed entries; if every entry is null an error is logged. For a list [null, A,
    /// B] it returns A.
    /// </summary>
    public DataChunk GetFirstDataChunk(string id)
    {
        List<DataChunk> allChunks = GetDataChunks(id);
        if(allChunks == null || allChunks.Count == 0){
            return null;
        }
        //iterate over number of data chunks and return
        //the first one which is not null
        for(int i=0; i<allChunks.Count; i++){
            if(allChunks[i] != null){
                return allChunks[i];
            }
        }
        Debug.LogError("" + this + ": All chunks with the id '" + id + "' are null within cosmos.");
        return null;
    }

    /// <summary>
    /// Returns the live list held by the ChunkData, not a copy, so callers that change it change
    /// the registry. A missing ID, a ChunkData without a list or an empty list all give null with a
    /// warning.
    /// </summary>
    public List<DataChunk> GetDataChunks(string id)
    {
        if (_dataChunks == null)
        {
            Debug.LogWarning("Cosmos: Couldn't find a DataChunk with id: '" + id + "'. DataChunks are empty.");
            return null;
        }

        ChunkData allChunks = null;
        try
        {
            if (!_dataChunks.TryGetValue(id, out allChunks) || allChunks.Chunks == null || allChunks.Chunks.Count == 0)
            {
                Debug.LogWarning("Cosmos: Couldn't find a DataChunk with id: '" + id + "'. Does this occur within a chat / call (non-website ui and chunks will be created during play mode).");
                return null;
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogError("Cosmos: ID of DataChunk is null.");
            return null;
        }
		
		return allChunks.Chunks;
    }

    public Chat GetChat(string id)
    {
        if (_chats == null)
        {
            Debug.LogWarning("Cosmos: Couldn't find a Chat with id: '" + id + "'. Chats are empty.");
            return null;
        }

        Chat chat = null;
        try
        {
            if (!_chats.TryGetValue(id, out chat))
            {
                Debug.LogWarning("Cosmos: Couldn't find a Chat with id: '" + id + "'. ");
                return null;
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogError("Cosmos: ID of Chat is null.");
            return null;
        }

        return chat;
    }

    /// <summary>
    /// Copies the chat values into a new array, so later Add calls don't change a snapshot already
    /// returned.
    /// </summary>
    public Chat[] GetChats() {
        if(_chats == null){
            return null;
        }
        return System.Linq.Enumerable.ToArray(_chats.Values);
    }

    /// <summary>
    /// Recolours every component with this ID, and does nothing when none are registered.
    /// </summary>
    public void UpdateChunkColors(string chunkId) {
        List<DataChunk> dataChunks = GetDataChunks(chunkId);
        if(dataChunks == null) {
            return;
        }

        foreach(DataChunk chunk in dataChunks) {
            chunk.ForceUpdateColors();
        }
    }

    /// <summary>
    /// The flag on the flow state is set first, even when no component with the ID is registered
    /// yet; registered components are then marked and recoloured.
    /// </summary>
    public void MarkChunksHaveMorePreciseData(NewDataChunkState chunkState)
    {
        Debug.Log(chunkState + " now has more precise data");
        chunkState.AlreadyHasMorePreciseData = true;
        
        List<DataChunk> dataChunks = GetDataChunks(chunkState.ChunkId);
        if(dataChunks == null) {
            return;
        }

        for (int i = 0; i < dataChunks.Count; i++)
        {
            DataChunk chunk = dataChunks[i];
            chunk.MarkHasMorePreciseData();
            chunk.ForceUpdateColors();
        }
    }

    /// <summary>
    /// Records that a flow state unlocks the chunk, together with the flow index at which this
    /// happened. When no component with that ID is registered yet, an empty ChunkData is added as a
    /// placeholder so the request is kept for when the chunk appears. A repeated request only warns
    /// and is then overwritten by the latest state and index.
    /// </summary>
    public void RequestDataChunkUnlock(NewDataChunkState chunkState)
    {
        ChunkData allChunks;
        if (_dataChunks.TryGetValue(chunkState.ChunkId, out allChunks))
        {
            if (allChunks.IsUnlockRequested)
            {
                Debug.LogWarning("Cosmos: There was already an unlocking of chunk with id '" + chunkState.ChunkId + "' requested. There were probably several unlocking states reached in the flow.");
            }
        }
        else
        {
            allChunks = new ChunkData();
            _dataChunks.Add(chunkState.ChunkId, allChunks);
        }
        allChunks.ChunkStateRequestingUnlock = chunkState;
        allChunks.UnlockRequestedAtDay = FlowFSMController.GetInstance().CurrentFlowIndex;
    }

    // returns false on null exception
    public bool IsChunkUnlockRequested(string chunkId, out NewDataChunkState state, out int unlockedRequestedAtDay)
    {
        // Hands back the recorded state and flow index when an unlock was requested; otherwise
        // state is null and the index is -1.
        try
        {
            ChunkData allChunks;
            if (_dataChunks.TryGetValue(chunkId, out allChunks) && allChunks.IsUnlockRequested)
            {
                state = allChunks.ChunkStateRequestingUnlock;
                unlockedRequestedAtDay = allChunks.UnlockRequestedAtDay;
                return true;
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogWarning("Cosmos: Couldn't unlock dataChunk, key is null.");
        }
        // false or params exceptions
        state = null;
        unlockedRequestedAtDay = -1;
        return false;
    }

    /// <summary>
    /// Same placeholder approach as RequestDataChunkUnlock, but records only a flag that the chunk
    /// should be shown as inserted because a conflicting chunk was inserted.
    /// </summary>
    public void RequestConflictingChunkMarkInserted(string chunkId)
    {
        ChunkData allChunks;
        if (_dataChunks.TryGetValue(chunkId, out allChunks))
        {
            if (allChunks.IsConflictingChunkMarkedInsertedRequested)
            {
                Debug.LogWarning("Cosmos: There was already a marking of chunk with id '" + chunkId + "' as inserted requested. There were probably several states trying to mark this chunk inserted reached in the flow.");
            }
        }
        else
        {
            allChunks = new ChunkData();
            _dataChunks.Add(chunkId, allChunks);
        }
        allChunks.IsConflictingChunkMarkedInsertedRequested = true;
    }

    // returns false on null exception
    public bool IsConflictingChunkMarkInsertedRequested(string chunkId)
    {
        try
        {
            ChunkData allChunks;
            if (_dataChunks.TryGetValue(chunkId, out allChunks) && allChunks.IsConflictingChunkMarkedInsertedRequested)
            {
                return true;
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogWarning("Cosmos: Couldn't mark dataChunk inserted, key is null.");
        }
        // false or params exceptions
        return false;
    }

    /// <summary>
    /// For each ID the given chunk conflicts with, registered components are deactivated, marked
    /// inserted and recoloured at once; an ID with no components yet is only recorded via
    /// RequestConflictingChunkMarkInserted, which IsConflictingChunkMarkInsertedRequested reports
    /// later.
    /// </summary>
    public void MarkConflictingChunksInserted(DataChunk chunk)
    {
        for (int i = 0; i < chunk.ConflictingChunks.Count; i++)
        {
            string chunkId = chunk.ConflictingChunks[i];
            List<DataChunk> allChunks = GetDataChunks(chunkId);
            if (allChunks == null)
            {
                RequestConflictingChunkMarkInserted(chunkId);
            }
            else
            {
                for (int j = 0; j < allChunks.Count; j++)
                {
                    DataChunk chunkToChange = allChunks[j];
                    chunkToChange.InactiveDueToInsertingOtherConflictingChunk = true;
                    chunkToChange.MarkChunkInserted(false);
                    chunkToChange.UpdateColors(false);
                }
            }
        }
    }

    /// <summary>
    /// Flips the ignore state of the given component and applies that new value to every component
    /// sharing the ID, so all copies stay in step.
    /// </summary>
    public void ToggleIgnoreChunks(DataChunk chunk, string id)
    {
        chunk.IsIgnored = !chunk.IsIgnored;
        //if there are several ui representatives for this chunk, they all have to be set to be ignored
        List<DataChunk> dataChunks = GetDataChunks(id);
         
        foreach (DataChunk dataChunk in dataChunks)
        {
            dataChunk.Ignore(chunk.IsIgnored);
        }
    }

    /// <summary>
    /// Marks every component with the ID as inserted, then sets WasInsertedIntoProfile on one
    /// representative only: the given chunk, or when it is null the first non-null component found.
    /// Colours are updated in a second pass so each component is recoloured after the flag is set.
    /// For chunk null and a list [null, A, B], an error is logged for the null entry and A becomes
    /// the representative.
    /// </summary>
    public void MarkChunksInserted(DataChunk chunk, string id, bool includeIgnored = false)
    {
        List<DataChunk> allChunks = GetDataChunks(id);
        for (int i = 0; i < allChunks.Count; i++)
        {
            DataChunk dataChunk = allChunks[i];
            if (dataChunk != null)
            {
                dataChunk.MarkChunkInserted(includeIgnored);
                if (chunk == null)
                {
                    chunk = dataChunk;
                }
            }
            else
            {
                Debug.LogError("" + "The UI of a chunk with the id '" + id + "' is null within Cosmos. Possibly you deleted a website's UI manually.");
            }
        }

        chunk.WasInsertedIntoProfile = true;
        for (int i = 0; i < allChunks.Count; i++)
        {
            DataChunk dataChunk = allChunks[i];
            if (dataChunk != null)
            {
                dataChunk.UpdateColors(false);
            }
        }
    }

    /// <summary>
    /// Flags every registered component with the ID as expired; null entries are logged instead.
    /// </summary>
    public void MarkChunksExpired(string id)
    {
        List<DataChunk> allChunks = GetDataChunks(id);
        foreach (DataChunk dataChunk in allChunks)
        {
            if (dataChunk != null)
            {
                dataChunk.HasExpired = true;
            }
            else
            {
                Debug.LogError("" + "The UI of a chunk with the id '" + id + "' is null within Cosmos. Possibly you deleted a website's UI manually.");
            }
        }
    }

    /// <summary>
    /// For each ID the chunk replaces, every component is marked inserted, the first one alone gets
    /// WasInsertedIntoProfile, and all are recoloured afterwards, in the same two-pass order as
    /// MarkChunksInserted.
    /// </summary>
    public void SetReplacedChunksInactive(DataChunk chunk)
    {
        foreach (string id in chunk.RemovesDataChunks)
        {
            List<DataChunk> allChunks = GetDataChunks(id);
            foreach (DataChunk dataChunk in allChunks)
            {
                dataChunk.MarkChunkInserted(false);
            }
            if (allChunks.Count > 0)
            {
                allChunks[0].WasInsertedIntoProfile = true;
            }

            foreach (DataChunk dataChunk in allChunks)
            {
                dataChunk.UpdateColors(false);
            }
        }
    }
    
    private DictionaryStringDocument GetDocuments()
    {
        return this.GetDocuments(GameLanguage.GetInstance().Language);
    }

    private DictionaryLongMail GetMails()
    {
        return this.GetMails(GameLanguage.GetInstance().Language);
    }

    /// <summary>
    /// Maps a language to its dictionary; any language other than En or De yields null, which
    /// GetDocument treats as not found.
    /// </summary>
    private DictionaryStringDocument GetDocuments(GameLanguage.Type language)
    {
        switch (language)
        {
            case GameLanguage.Type.En:
                return _documentsEng;

            case GameLanguage.Type.De:
                return _documentsGer;

            default:
                return null;
        }
    }
	
    private DictionaryLongMail GetMails(GameLanguage.Type language)
    {
        switch (language)
        {
            case GameLanguage.Type.En:
                return _mailsEn;

            case GameLanguage.Type.De:
                return _mailsDe;

            default:
                return null;
        }
    }

    public InsiderDevice GetInsiderDevice(string id)
    {
        return GetInsiderDevice(id, GameLanguage.GetInstance().Language);
    }

    /// <summary>
    /// Returns null with a warning on a miss; a null ID is logged as an error and also yields null.
    /// </summary>
    public InsiderDevice GetInsiderDevice(string id, GameLanguage.Type language)
    {
        InsiderDevice device = null;
        try
        {
            if (!this.GetInsiderDevices(language).TryGetValue(id, out device))
            {
                Debug.LogWarning("Cosmos: Couldn't find a insider device with id: " + id);
                return null;
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogError("Cosmos: ID of insider device is null.");
        }

        return device;
    }
	
    /// <summary>
    /// Returns the live list of texts for the ID, which can hold entries comparing equal to null
    /// that Add(ChangeableText) reuses.
    /// </summary>
    public List<ChangeableText> GetChangeableText(string id)
    {
        ChangeableTextData textData = null;
        try
        {
            if (!_changeableTexts.TryGetValue(id, out textData))
            {
                Debug.LogWarning("Cosmos: Couldn't find a ChangeableText with id: " + id);
                return null;
            }
        }
        catch (ArgumentNullException)
        {
            Debug.LogError("Cosmos: ID of ChangeableText is null.");
            return null;
        }
		
		return textData._texts;
    }

    private DictionaryStringInsiderDocument GetInsiderDocuments(GameLanguage.Type language)
    {
        switch (language)
        {
            case GameLanguage.Type.En:
                return _insiderDocumentsEng;

            case GameLanguage.Type.De:
                return _insiderDocumentsGer;

            default:
                return null;
        }
    }

    private DictionaryStringInsiderDocument GetInsiderDocuments()
    {
        return this.GetInsiderDocuments(GameLanguage.GetInstance().Language);
    }
	
    private DictionaryStringPresence GetPresences(GameLanguage.Type language)
    {
        switch (language)
        {
            case GameLanguage.Type.En:
                return _presencesEng;

            case GameLanguage.Type.De:
                return _presencesGer;

            default:
                return null;
        }
    }

    private DictionaryStringDevice GetInsiderDevices(GameLanguage.Type language)
    {
        switch (language)
        {
            case GameLanguage.Type.En:
                return _devicesEng;

            case GameLanguage.Type.De:
                return _devicesGer;

            default:
                return null;
        }
    }
}
