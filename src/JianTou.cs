using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Bobs the arrow 50 units down and back each second, for as long as the object lives.
/// </summary>
public class JianTou : MonoBehaviour
{
    Vector3 startpos;
    // Start is called before the first frame update
    void Start()
    {
        startpos = transform.localPosition;
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        while (true)
        {
            transform.DOLocalMoveY(startpos.y - 50, 0.5f);
            yield return new WaitForSeconds(0.5f);
            transform.DOLocalMoveY(startpos.y, 0.5f);
            yield return new WaitForSeconds(0.5f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
