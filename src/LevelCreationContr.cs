using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Serialises child objects of creationObjs into a string and rebuilds them from such a string.
/// </summary>
public class LevelCreationContr : MonoBehaviour
{
  public GameObject creationObjs; //Reference to an "empty" gameobject parent.
  public GameObject instantiatedGameObjects; //Reference to "empty" parent of instantiated gameobjects by players own car controller.

  private string finalStr; //Output final string.
  public bool loadExistingStr; //Flag - whether to load existing string or create a brand new environment/level.
  public string existingStr; //String of player made level to load, which will be recreated/spawned.
  public GameObject btnGetStringObj; //Get Str Button GameObj.

  //Level parts.
  public List<GameObject> lvlParts;

  void Awake()
  {
    if (loadExistingStr) {
      if (existingStr != string.Empty) { //Check if exists.
        LoadStr();
        btnGetStringObj.SetActive(true); //Activate Get String Button.
      }
      else {
        print("No existing Str.");
      }
    }
    else {
      btnGetStringObj.SetActive(false); //Deactivate Get String Button.
      GetStr();
    }
  }

  public void GetStr()
  {
    finalStr = string.Empty;

    foreach (Transform gameObj in creationObjs.transform) {
      string goName = RemoveParentheses(gameObj.name.Substring(0, 3)); //Remove "(Clone)".
      // Each entry has the form |NNN:x,y,z,rotY built from the first three name characters, e.g.
      // "|PSL:1.5,0,-3,90"; numbers are written with a dot whatever the device's culture.
      finalStr += "|"+goName+":"+gameObj.transform.position.x.ToString(CultureInfo.InvariantCulture)+","+gameObj.transform.position.y.ToString(CultureInfo.InvariantCulture)+","+gameObj.transform.position.z.ToString(CultureInfo.InvariantCulture)+","+Mathf.Round(gameObj.transform.rotation.eulerAngles.y); //Add delimiters to string with object types and properties to create a reference.
    }
    print("Final Str: "+ finalStr);
  }

  private string RemoveParentheses(string text)
  {
    string answer = text;
    int length;

    int start = answer.IndexOf('(');
    if (start != -1) {
      // Also removes the character before "(", which is the space in names like "A (Clone)".
      start--;
      int end = answer.LastIndexOf(')');
      length = end - start + 1;
      answer = answer.Remove(start, length);
      text = answer;
    }

    return text;
  }

  private void LoadStr()
  {
    List<string> splitted = new List<string>();

    string[] spStr = existingStr.Split(char.Parse("|")); //A delimiter is defined - place to break apart the string (here, the place is the "|" character.
    // The string starts with "|", so element 0 of the split is empty and is skipped.
    for (int i = 1; i < spStr.Length; i++) //Start at 1 (not 0), since at [0] the delimiter is the first element.
    {
      string[] partStr = spStr[i].Split(char.Parse(":"));
      for (int j = 0; j < partStr.Length; j++)
      {
        string[] allBut = partStr[j].Split(char.Parse(","));
        for (int k = 0; k < allBut.Length; k++)
        {
          splitted.Add(allBut[k]); //Add all splitted element to the splitted list (allBut[k]).
        }
      }
    }

    for (int i = 0; i < splitted.Count; i++) //Start at 0 here since we are coming through all splitted elements.
    {
      for (int j = 0; j < lvlParts.Count; j++) { //Start at 0.
        // A token is a type name when a level part's name starts with it; the four tokens that
        // follow are x, y, z and rotation. A short or numeric token matching a name would be read
        // as a type.
        if (lvlParts[j].transform.name.Trim().StartsWith(splitted[i])) //A list element may start with empty space ' '. A list element contains "(Clone)" at the end.
        {
          //Instantiate the game object here to the position and quaternion.
          GameObject instantiatedObj = Instantiate(lvlParts[j], new Vector3(float.Parse(splitted[i+1], CultureInfo.InvariantCulture), float.Parse(splitted[i+2], CultureInfo.InvariantCulture), float.Parse(splitted[i+3], CultureInfo.InvariantCulture)), Quaternion.Euler(0, float.Parse(splitted[i+4], CultureInfo.InvariantCulture), 0));

          //Re-Parent under the creation objects parent.
          instantiatedObj.transform.parent = creationObjs.transform;

          //Set offset for the next indexes.
          i += 4; //E.g. when splitted[i] is index(0) "PSL" the subsequent indexes are 1,2,3,4. Thus we need to increment with +4 the i variable, so it starts at "TRE" index5.
          break;
        }
      }
    }
  }
}
