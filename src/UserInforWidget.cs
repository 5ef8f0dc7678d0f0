/*
 * Empty component with no fields or methods; it adds no behaviour.
 */
using UnityEngine.UI;
using UnityEngine;
using Outset;


public class UserInforWidget :MonoBehaviour {



}
