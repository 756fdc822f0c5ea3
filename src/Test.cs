/*
 * Each frame projects cube's position to the screen through m_uiCamera, then casts a 100-unit ray
 * from the main camera and draws a debug line to any hit. It then moves this object onto that
 * point within its RectTransform. Enter and Exit scale the object to 1.5 and back.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public Camera m_uiCamera;
    public GameObject cube;

    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        Vector2 pos =m_uiCamera.WorldToScreenPoint(cube.transform.position);
        //<summary>
        //测试获取rect触碰点
        //</summary>
        
        RaycastHit hit;

        if (Physics.Raycast(Camera.main.ScreenPointToRay(pos), out hit, 100))
        {
            Debug.DrawLine(Camera.main.transform.position,hit.point);
        }

        Vector2 localPos;
        if ( RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.GetComponent<RectTransform>(), pos, m_uiCamera, out localPos))
        {
            // Converts the rectangle-local point back to world space before assigning it.
            transform.position = transform.TransformPoint(localPos);
            print(localPos);
        }

    }

    //<summary>
    //鼠标测试进入窗口
    //</summary>
    public void Enter()
    {
        transform.localScale = Vector3.one * 1.5f;
    }
    
    //<summary>
    //鼠标测试退出窗口
    //</summary>
    public void Exit()
    {
        transform.localScale = Vector3.one;
    }
    
    //<summary>
    //鼠标测试鼠标抬起
    //</summary>
    public void Up()
    {
        print("taiqi ");
    }
}
