/*
 * Plays the revolution effect. When started, it activates itself and starts the EffectAnimation on
 * each of the first m_rose_num rose objects. It then fires its own animator trigger at normal
 * speed and marks itself playing.
 */
using UnityEngine;
using common;

public class RevolutionEffect : EffectAnimation
{
    //変数
    //--------------------------------------

    private const int m_rose_num = 5; //薔薇の数に合わせて0から設定してください。

    public GameObject[] _rose_prefab; //薔薇用プレハブ
    //--------------------------------------


    //関数
    //--------------------------------------

    public override void StartAnimation()
    {
        //最後尾にあるため、常にエフェクトは最前です。
        gameObject.SetActive(true);
        // _rose_prefab must hold at least m_rose_num entries, and each needs an EffectAnimation
        // component.
        for (int i = 0; i < m_rose_num; i++)
        {
            _rose_prefab[i].GetComponent<EffectAnimation>().StartAnimation();
        }
        m_Animator.SetTrigger(_animation_name);
        m_Play = true;
        m_Animator.speed = 1.0f;
    }
    //--------------------------------------
}
