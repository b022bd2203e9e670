// Stand-in for the Upsight ad/analytics SDK's init component: only the type is used.
using UnityEngine;

public class UpsightInit : MonoBehaviour
{
}
