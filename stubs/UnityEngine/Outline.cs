// Stand-in for the Outline component (an outline drawn around an object's mesh): the scripts only
// switch it on and off through enabled, and nothing is drawn here.
using UnityEngine;

public class Outline : MonoBehaviour
{
}
