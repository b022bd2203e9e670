using UnityEngine;

/// <summary>
/// Holds the player's controller and the equipped character, a child of this object.
/// </summary>
public class cCharacterManager : MonoBehaviour
{
    public cCharacterController m_CharacterController;
    public GameObject m_EquippedCharacter;

    void Awake()
    {
        cMasterManager.GetInstance().m_CharacterManager = this;
    }

    public GameObject GetEquippedCharacter()
    {
        return m_EquippedCharacter;
    }

    /// <summary>
    /// The equipped character's cCharacter, or null without one.
    /// </summary>
    public cCharacter GetEquippedCharacterScript()
    {
        return m_EquippedCharacter != null ? m_EquippedCharacter.GetComponent<cCharacter>() : null;
    }
}
