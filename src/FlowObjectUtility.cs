/*
 * Builds folder paths for flows and import logs under the current product's resources path,
 * creates FlowState and FlowStateCollectionObject instances, and holds name helpers that trim to a
 * length limit and strip invalid file-name characters. Both path methods read
 * ProductManager.CurrentProduct, so a current product must be set first.
 */
using System;
using System.IO;
using System.Linq;


public static class FlowObjectUtility
{
    public static readonly string FLOWS_FOLDER_LONG = "Assets/Resources/Flows/";
    public static readonly string FLOWS_FOLDER = "Resources/Flows/";
    public static readonly string FLOWS_STARTING_NODES_FOLDER_NAME = "StartingNodes/";
    public static readonly string FLOWS_STARTING_NODES_FOLDER = "Flows/StartingNodes/";
    public static readonly string FLOWS_FOLDER_SHORT = "Flows";
    public static readonly string IMPORT_LOG_FOLDER = "Logs";   
    private static readonly int MAX_FILE_NAME_LENGTH = 110;    

    private static string GetCurrentProductFlowPath()
    {        
        string currentProductPath = ProductManager.CurrentProduct.ResourcesPath;
        // For a resources path of Game this yields Game/Resources/Flows/, with a trailing slash.
        return currentProductPath + "/" + FLOWS_FOLDER;
    }

    //Logs/
    public static string GetCurrentProductLogPath()
    {        
        string currentProductFlowPath = GetCurrentProductFlowPath();
        // FLOWS_FOLDER already ends in a slash, so the result is e.g. Game/Resources/Flows/Logs
        // with no trailing slash.
        return currentProductFlowPath + IMPORT_LOG_FOLDER;
    }
    
    public static T CreateFlowStateAsset<T>(string name, string folderName) where T: FlowState
    {
        T asset = FlowState.CreateInstance<T>();

        string truncatedAssetString = TruncateCharsExceedingMaximumLength(name, MAX_FILE_NAME_LENGTH);

        return asset;
    }
    
    public static T CreateFlowStateCollectionObject<T>(string folderName) where T : FlowStateCollectionObject
    {
        T asset = FlowStateCollectionObject.CreateInstance<T>();       

        return asset;
    }    
    
    private static string TruncateCharsExceedingMaximumLength(string s, int maxLength)
    {
        // Null and empty input both give an empty string.
        if (string.IsNullOrEmpty(s)) { return string.Empty; }
        if (s.Length <= MAX_FILE_NAME_LENGTH) { return s; }

        // A 115-character name with maxLength 110 keeps 107 characters plus "---", totalling 110.
        return s.Substring(0, maxLength - 3) + "---";
    }

    private static string RemoveInvalidFilenameCharacters(string fileName)
    {
        if (fileName == null) { return string.Empty; }

        // Each invalid character is removed in turn, so "a/b" becomes "ab"; null input returns an
        // empty string.
        return Path.GetInvalidFileNameChars().Aggregate(fileName, (current, c) => current.Replace(c.ToString(), string.Empty));
    }
}
