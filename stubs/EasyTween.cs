// Stand-in for the EasyTween UI asset: OpenCloseObjectAnimation opens its object when it is
// closed and closes it when it is open, with no animation drawn. Its object is built closed.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public void OpenCloseObjectAnimation()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
