/*
 * Decides whether static game data comes from a JSON file under the persistent data path or from
 * bundled resources, and writes new copies of that file. GetStaticVersion compares the file's
 * version with the server's and records the choice in staticDest. GetStaticText and
 * IsResorcesStatic read staticDest, so GetStaticVersion or an UpdateStaticFile overload has to run
 * before them. Both UpdateStaticFile overloads write the file, switch to the folder source and
 * return the text after StaticTextFix rewrites some keys.
 */
using System.IO;
using UnityEngine;

public class ServerLoaderController : MonoBehaviour
{
    private const string staticName = "StaticData";

    private StaticDest staticDest;

    private string PathToStatic
    {
        get { return Application.persistentDataPath + "/" + staticName + ".json"; }
    }

    private string PathToStaticZip
    {
        get { return Application.persistentDataPath + "/" + staticName + ".zip"; }
    }

    public string GetStaticVersion()
    {
        LogController.Log("Static version find.", LogController.LogType.Warning);

        var isStaticFile = File.Exists(PathToStatic);
        // A missing file counts as version 0, so the server version wins unless the server is DEV.
        string staticFileVersion = isStaticFile ? ParseVersion(File.ReadAllText(PathToStatic)) : "0";

        var serverVersion = ServerController.Instance.staticParser.staticFile.data.static_version.ToString();

        string resultVersion;

        // Ties go to resources. A local 12 against a server 10 keeps the file and returns "12",
        // while 10 against 10 uses resources and deletes the file. The DEV server takes the folder
        // branch regardless of version.
        if (int.Parse(staticFileVersion) > int.Parse(serverVersion) || ServerController.Instance.Server == ServerController.ServerUrls.DEV)
        {
            staticDest = StaticDest.FOLDER;
            resultVersion = staticFileVersion;
            LogController.Log("Used Server Static", LogController.LogType.Warning);
        }
        else
        {
            staticDest = StaticDest.RESOURCES;
            resultVersion = serverVersion;

            if (isStaticFile) File.Delete(PathToStatic);

            LogController.Log("Used Local Static", LogController.LogType.Warning);
        }

        LogController.Log("Static version is - ." + resultVersion, LogController.LogType.Warning);

        return resultVersion;
    }

    public string GetStaticText()
    {
        // Outside the folder source, including before any version check, the result is an empty
        // string.
        return staticDest == StaticDest.FOLDER ? StaticTextFix(System.IO.File.ReadAllText(PathToStatic)) : string.Empty;
    }

    public string StaticTextFix(string text)
    {
        // Renames every "class" key to "unit_class" and turns false for bonus, npc, receipt and
        // city into empty arrays. The matches are literal, so a value written with a space after
        // the colon is left as it is.
        return text.Replace("\"class\"", "\"unit_class\"")
            .Replace("\"bonus\":false", "\"bonus\":[]")
            .Replace("\"npc\":false", "\"npc\":[]")
            .Replace("\"receipt\":false", "\"receipt\":[]")
            .Replace("\"city\":false", "\"city\":[]");
    }

    public string UpdateStaticFile(WWW request)
    {
        LogController.Log("Unzip Start:" + Time.realtimeSinceStartup, LogController.LogType.Warning);

        System.IO.File.WriteAllBytes(PathToStaticZip, request.bytes);
        // GetStaticText then reads StaticData.json, so the archive has to unpack that file
        // directly into the persistent data path; the zip itself is removed afterwards.
        ZipUtil.Unzip(PathToStaticZip, Application.persistentDataPath);
        System.IO.File.Delete(PathToStaticZip);

        LogController.Log("Unzipped and Deleted:" + Time.realtimeSinceStartup, LogController.LogType.Warning);

        staticDest = StaticDest.FOLDER;
        return GetStaticText();
    }

    public string UpdateStaticFile(string request)
    {
        // Overwrites the file with the raw text; the value returned is the fixed text read back
        // from disk.
        System.IO.File.WriteAllText(PathToStatic, request);
        staticDest = StaticDest.FOLDER;
        return GetStaticText();
    }

    private string ParseVersion(string staticText)
    {
        LogController.Log("Parse version.", LogController.LogType.Warning);

        // Only the first 25 characters are searched, and the version is the quoted text after the
        // first colon. For {"v":"42"... the start is 6, the end is 8 and the result is "42".
        var checkVersion = staticText.Substring(0, 25);
        var colonIndex = checkVersion.IndexOf(':');

        var versionStart = checkVersion.IndexOf('"', colonIndex + 1) + 1;
        var endIndex = checkVersion.IndexOf('"', versionStart);

        LogController.Log("Static parse version - " + checkVersion.Substring(versionStart, endIndex - versionStart), LogController.LogType.Warning);

        return checkVersion.Substring(versionStart, endIndex - versionStart);
    }

    public bool IsResorcesStatic()
    {
        return staticDest == StaticDest.RESOURCES;
    }

    private enum StaticDest { NONE, RESOURCES, FOLDER }
}
