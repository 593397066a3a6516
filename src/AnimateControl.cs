using UnityEngine;

/// <summary>
/// Drives the hero's animator, handed over by SetCurrentAnimator, and the golem's.
/// </summary>
public class AnimateControl : MonoBehaviour
{
    public static AnimateControl Instance;

    [SerializeField]
    Animator golemAnimator;

    Animator heroAnimator;

    int _run;
    int _fly;
    int _sandDeath;
    int _reset;
    int _attack;
    int _stop;

    void Awake()
    {
        Instance = this;
        _run = Animator.StringToHash("Run");
        _fly = Animator.StringToHash("Fly");
        _sandDeath = Animator.StringToHash("SandDeath");
        _reset = Animator.StringToHash("Reset");
        _attack = Animator.StringToHash("Attack");
        _stop = Animator.StringToHash("Stop");
    }

    public void SetCurrentAnimator(GameObject hero)
    {
        heroAnimator = hero.GetComponent<Animator>();
    }

    public void TurnOnOff(bool on)
    {
        heroAnimator.enabled = on;
    }

    public void Run(bool run)
    {
        heroAnimator.SetBool(_run, run);
    }

    public void Fly(bool fly)
    {
        heroAnimator.SetBool(_fly, fly);
    }

    public void SandDeath()
    {
        heroAnimator.SetTrigger(_sandDeath);
    }

    public void SetHeroSpeed(float speed)
    {
        heroAnimator.speed = speed;
    }

    public void ResetHeroAnim()
    {
        heroAnimator.SetBool(_run, false);
        heroAnimator.SetBool(_fly, false);
        heroAnimator.speed = 1f;
        heroAnimator.SetTrigger(_reset);
    }

    public void ResetAnimations()
    {
        ResetHeroAnim();
        golemAnimator.SetTrigger(_reset);
    }

    public void GolemAttack()
    {
        golemAnimator.SetTrigger(_attack);
    }

    public void GolemStop()
    {
        golemAnimator.SetTrigger(_stop);
    }
}
