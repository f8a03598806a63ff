/*
 * Turns a particle effect on and off with a soft stop. Enabling resumes emission at once.
 * Disabling stops emission and lets StopParticle deactivate the object after the last particle is
 * gone. m_ActiveFlag makes a repeated call with the same flag a no-op, and Awake starts the effect
 * silent and inactive.
 */
using UnityEngine;
using System.Collections;


public class RosePetal : MonoBehaviour {

    //変数
    //----------------------------------------
    private bool m_ActiveFlag;      //エフェクトの状態
    private ParticleSystem m_Particle;
    //----------------------------------------


    //プロパティー
    //--------------------------------------
    public bool ACTIVE
    {
        get { return m_ActiveFlag; }
    }
    //--------------------------------------

    //関数
    //----------------------------------------

    public void SetParticleSysytem(bool flag)
    {
        if(flag == true)
        {
            if(m_ActiveFlag == true)return;
            m_ActiveFlag = true;
            // A fade-out still waiting from the last stop must not deactivate the effect now.
            StopCoroutine("StopParticle");
            m_Particle.enableEmission = true;
        }
        else
        {
            if(m_ActiveFlag == false)return;
            m_ActiveFlag = false;
            StartCoroutine("StopParticle");
        }
    }

    /// <summary>
    /// 消滅処理
    /// </summary>
    IEnumerator StopParticle()
    {
        m_Particle.enableEmission = false;

        // Waits frame by frame, so particles already emitted live out their lifetime before the
        // object is hidden.
        while (m_Particle.particleCount > 0)
        {
            yield return null;
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 起動処理
    /// </summary>
    void Awake()
    {
        m_Particle = GetComponent<ParticleSystem>();
        m_ActiveFlag = false;
        m_Particle.enableEmission = false;
        this.gameObject.SetActive(false);
    }
    //----------------------------------------
}
