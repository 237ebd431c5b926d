/*
 * Plays a one-shot particle buff. Go shows the object at StartPos and ramps the emission rate from
 * 0 to ParticleNum over Time2. It then moves the object locally to Y EndPos over Time, and ramps
 * emission back to 0 over Time3. Each stage starts from the previous tween's completion callback,
 * and the last one calls Reset, which hides the object and clears its particles.
 */
using UnityEngine;

public class ZhuLingBuff : MonoBehaviour
{
    public Vector3 StartPos;
    public float EndPos;
    public float Time;
    public float Time2;
    public float Time3;
    public ParticleSystem Particle;
    public int ParticleNum = 150;

    /// <summary>
    /// Unity also calls a method named Reset when the component is reset in the editor.
    /// </summary>
    void Reset()
    {
        gameObject.SetActive(false);
        Particle.Stop();
        Particle.Clear();
        gameObject.transform.localPosition = StartPos;
    }

    public void Go()
    {
        gameObject.SetActive(true);
        Particle = particleSystem;
        // Cancels this object's own LeanTween tweens; other running tweens go on.
        LeanTween.cancel(gameObject);
        Particle.Stop();
        Particle.Clear();
        gameObject.transform.localPosition = StartPos;
        Particle.Play();
        LeanTween.value(gameObject, TweenNum, 0, ParticleNum, Time2).setOnComplete(y => {
            LeanTween.moveLocalY(gameObject, EndPos, Time).setOnComplete(x => {
                LeanTween.value(gameObject, TweenNum, ParticleNum, 0, Time3).setOnComplete(z => {
                    Reset();
                });
            });
        });
    }

    void TweenNum(float value) 
    {
        // The cast truncates, so a tweened 149.7 gives a rate of 149.
        Particle.emissionRate = (int) value;
    }

    

    

    
}
