/*
 * Test driver that steps an Animator through four cumulative states with keyboard input. E raises
 * the state index and Q lowers it, each first setting the constructionDirection float to +1 or -1
 * and then calling SetState. SetState clamps the index and sets the three bools so each state
 * keeps the flags of the ones below it.
 */
using System;
using UnityEngine;

public class AnimationTestController : MonoBehaviour
{
    /// <summary>
    /// Runs 0 to 3: 0 has no flags set, 1 constructed, 2 adds connected, 3 adds satisfied.
    /// </summary>
    int currentIndex = 0;

    Animator _animator;
    
    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    void Start()
    {
        SetState();
    }

    private void SetState()
    {
        // Clamping here keeps repeated presses from drifting past the range; pressing E at 3 gives
        // 4, which is clamped back to 3, so one Q press still reaches 2.
        currentIndex = Math.Max(currentIndex, 0);
        currentIndex = Math.Min(currentIndex, 3);
        Debug.Log(currentIndex);
        switch (currentIndex)
        {
            case 0:
                _animator.SetBool("constructed", false);
                _animator.SetBool("connected", false);
                _animator.SetBool("satisfied", false);
                break;
            case 1:
                _animator.SetBool("constructed", true);
                _animator.SetBool("connected", false);
                _animator.SetBool("satisfied", false);
                break;
            case 2:
                _animator.SetBool("constructed", true);
                _animator.SetBool("connected", true);
                _animator.SetBool("satisfied", false);
                break;
            case 3:
                _animator.SetBool("constructed", true);
                _animator.SetBool("connected", true);
                _animator.SetBool("satisfied", true);
                break;
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            currentIndex++;
            // The direction float is set before SetState and is still sent when the clamp leaves
            // the state unchanged.
            _animator.SetFloat("constructionDirection", 1);
            SetState();
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            currentIndex--;
            _animator.SetFloat("constructionDirection", -1);
            SetState();
        }
    }
}
