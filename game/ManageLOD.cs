using UnityEngine;

public class ManageLOD : MonoBehaviour
{
    private Transform _playerTrans;// متغیر ترنسفرم بازیکن
    private GameObject[] enviro; //آرایه‌ای از مدلهای سه بعدی بک گراند
    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine. This one only waits 0.2 seconds.
    /// </summary>
    private System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(0.2f);
    }

    private void Update()
    {
    }
}
