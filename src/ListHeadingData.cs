using UnityEngine;
/// <summary>
/// Each heading entry is stored inline in this file's own entries array rather than referenced by
/// id.
/// </summary>
[System.Serializable]
public class ListHeadingData
{

	//our json file is in this form:
	/*

		{
			"id": "SF34Gf",
			"entries": [
				{
					"id": "123456",
					"characterName": "Goomba",
					"characterSprite": "img/mugshots/goomba.png"
				},
				{
					"id": "6Dsdfdk",
					"characterName": "Mushroom",
					"characterSprite": "img/mugshots/mushroom.png"
				}
			]
		}
		*/


    public ListHeadingEntry[] entries;
    //IMPORTANT: "entries" MUST be named the same as the json file in order for deserialization to take place. The name of the json file can be anything

}
