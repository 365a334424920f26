using UnityEngine;

[System.Serializable]
public class Link
{
    public string identifierName;
    public string url;
}


/// <summary>
/// Opens the URL of the first Link whose identifierName equals the given name; with no match
/// nothing happens.
/// </summary>
public class OpenLinks : MonoBehaviour
{
    public Link[] links;

    public void Open(string linkName)
    {
        foreach (Link link in links)
        {
            if (link.identifierName == linkName)
            {
                Application.OpenURL(link.url);
                break;
            }
        }
    }
}
