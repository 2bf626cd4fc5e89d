/*
 * Deactivates its object 0.01 s after each enable, so showing it gives only a brief flash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightStarShow : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(Hide());
    }
    private IEnumerator Hide()
    {
        yield return new WaitForSeconds(0.01f);
        gameObject.SetActive(false);
    }
}
