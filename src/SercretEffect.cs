/*
 * Wraps the particle system on the same object. StartEffect plays a sound effect when sound is
 * enabled and starts the particles, StopEffect stops them, and Awake caches the component.
 */
using UnityEngine;

public class SercretEffect : RectTransformBase
{

    private ParticleSystem m_System;


    public void StartEffect()
    {
        if (GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY) == true)
        {
            Core.Sound.SoundManager.instance.PlaySE(Core.Sound.SoundTable.eSE.GameStart);
        }

        m_System.Play();
    }

    public void StopEffect()
    {
        m_System.Stop();
    }

    void Awake()
    {
        Initialize();
        m_System = GetComponent<ParticleSystem>();
    }
}
