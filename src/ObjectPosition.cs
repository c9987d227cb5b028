using System; //Provides fundamental classes and base classes that define commonly used value and reference data types, events and event handlers, interfaces, attributes, and processing exceptions.
using System.Collections; //We use Coroutines on multiple occasions in this class. Coroutines have a return type of IEnumerator.
using System.Collections.Generic; //Import Generics for using generic methods and collections, such as List<T>.

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Logs this object's X and Z position at start so parking space coordinates can be read from the
/// console.
/// </summary>
public class ObjectPosition : MonoBehaviour
{
  void Start()
  {
    print("Parking Space X Pos.: "+transform.position.x + " ### Z Pos.: "+transform.position.z);
  }
}
