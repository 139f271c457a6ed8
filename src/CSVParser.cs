/*
 * Stores edit-mode inspector settings for CSV parsing; the class itself defines no behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CSVParser : MonoBehaviour
{
    public bool create = false;
    public TextAsset csvFile;
    public TextAsset templateFile;
    public string parsedClassName = "CSVParsed";
    public string scriptFolder = "/CSVData/";
}
