using UnityEngine;

/// <summary>
/// Holds the player's controller and the equipped character, a child of this object.
/// </summary>
public class cCharacterManager : MonoBehaviour
{
    public cCharacterController m_CharacterController;
    // When not set, the first child with a cCharacter.
    public GameObject m_EquippedCharacter;

    void Awake()
    {
        cMasterManager.GetInstance().m_CharacterManager = this;

        for (int i = 0; m_EquippedCharacter == null && i < transform.childCount; ++i)
        {
            if (transform.GetChild(i).GetComponent<cCharacter>() != null)
            {
                m_EquippedCharacter = transform.GetChild(i).gameObject;
            }
        }
    }

    public GameObject GetEquippedCharacter()
    {
        return m_EquippedCharacter;
    }
}
