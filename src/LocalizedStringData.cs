using UnityEngine;
/// <summary>
/// Each string is reached through its id, and the array field must stay named entries to match the
/// json key.
/// </summary>
[System.Serializable]
public class LocalizedStringData
{
    //our json file is in this form:
    /*
        {
            "id": "FW3F5Fm",
            "entries": [
                {
                    "id": "s14",
                    "text": "Hello World!"
                },
                {
                    "id": "s16",
                    "text": "Pause Game"
                }
            ]
        }
        */


    //IMPORTANT: "entries" MUST be named the same as the json file in order for deserialization to take place. The name of the json file can be anything
    public LocalizedStringEntry[] entries;

}
