/*
 * Recycles the cells already placed under this grid so that a ScrollRect can scroll through any
 * number of data items using only those cell objects. InitChildren runs one frame after it is
 * started. It turns off the GridLayoutGroup and ContentSizeFitter so cells can be moved by hand,
 * records or restores each child's position and sibling order, passes every cell whose index is
 * below amount to the callback, and shrinks the content for rows that amount leaves empty. After
 * that, each ScrollRect value change runs UpdateChildren. It compares the content's anchored
 * position with the previous one, moves one row or column of constraintCount cells from one end to
 * the other, resizes the content by one cell plus spacing, and reports the cell's data index
 * through updateChildrenCallback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
[RequireComponent(typeof(ContentSizeFitter))]
public class InfinityGridLayoutGroupRank : MonoBehaviour
{
    /// <summary>
    /// Also the cell count InitChildren treats as a full grid: cells from amount up to minAmount -
    /// 1 are hidden, and whole empty rows or columns among them are cut from the content size.
    /// </summary>
    [SerializeField]
    private int minAmount = 0;                                                  //最小数量（决定是否需要无限滚动）
    private RectTransform rectTransform;
    private GridLayoutGroup gridLayoutGroup;
    private ContentSizeFitter contentSizeFitter;
    private ScrollRect scrollRect;
    /// <summary>
    /// Content anchored position seen at the end of the previous UpdateChildren pass; the sign of
    /// the difference from it picks the scroll direction.
    /// </summary>
    private Vector2 startPosition;
    /// <summary>
    /// Number of data items, set only by SetAmount; while it is 0 no cell receives data.
    /// </summary>
    private int amount = 0;
    public UpdateChildrenCallbackDelegateRank updateChildrenCallback;        //回调事件
    private bool hasInit = false;
    /// <summary>
    /// Size and position taken on the first InitChildren run and written back on later runs, so a
    /// re-enabled list starts from its original layout.
    /// </summary>
    private Vector2 gridLayoutSize;
    private Vector2 gridLayoutPos;
    private List<RectTransform> children = new List<RectTransform>();
    /// <summary>
    /// Data index shown by the last cell in sibling order; -1 until InitChildren sets it to
    /// children.Count - 1, then moved by one row per recycle.
    /// </summary>
    private int realIndex = -1;
    private int realIndexUp = -1;
    /// <summary>
    /// Both maps are keyed by the children present on the first run and are used later to put each
    /// child back in its original place and order.
    /// </summary>
    private Dictionary<Transform, Vector2> childsAnchoredPosition = new Dictionary<Transform, Vector2>();
    private Dictionary<Transform, int> childsSiblingIndex = new Dictionary<Transform, int>();

    int zhi;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        // Started both here and by SetAmount; whichever run comes first does the one-time setup,
        // and any later run takes the restore branch.
        StartCoroutine(InitChildren());
    }

    void Start()
    {
    }

    IEnumerator InitChildren()   //正太排列
    {                                       //情况分析:
        yield return 0;                     //1、列表里面可能已经自带Item(所以采用直接获取方式，使用前请自备较完整Item）
                                            //2、最后一行可能有一排未填充满(有些引擎未填充会报错，需要给其补Item至填充满)

        if (!hasInit)                       //只有开始时初始化一次宽高，当panel回收，再重新开启，需重新定位
        {
            rectTransform = this.GetComponent<RectTransform>();
            gridLayoutGroup = this.GetComponent<GridLayoutGroup>();
            //禁止控件重新定位，方便后序操作
            gridLayoutGroup.enabled = false;

            contentSizeFitter = this.GetComponent<ContentSizeFitter>();
            contentSizeFitter.enabled = false;

            // Captured only once, before any recycling has moved cells or changed the size.
            gridLayoutPos = rectTransform.anchoredPosition;
            gridLayoutSize = rectTransform.sizeDelta;

            // Expects the content to sit two levels below the ScrollRect, as content inside a
            // viewport.
            scrollRect = this.transform.parent.parent.GetComponent<ScrollRect>();
            // Added only inside the first-run branch, so enabling the panel again does not stack
            // extra listeners.
            scrollRect.onValueChanged.AddListener(delegate (Vector2 data)
            {
                ScrollCallback(data);
            });

            // Only children that exist now are recorded; a cell added later is missing from both
            // maps and hits the error log when positions are restored.
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform tf = transform.GetChild(i);
                RectTransform rect = tf.GetComponent<RectTransform>();
                childsAnchoredPosition.Add(tf, rect.anchoredPosition);
                childsSiblingIndex.Add(tf, tf.GetSiblingIndex());
            }
        }
        else
        {
            rectTransform.anchoredPosition = gridLayoutPos;
            rectTransform.sizeDelta = gridLayoutSize;

            children.Clear();
            realIndex = -1;
            realIndexUp = -1;

            // Sibling order is restored first because the loop at the end of this method builds
            // children by GetChild(i), which makes children[0] the first cell again.
            foreach (var item in childsSiblingIndex)
            {
                item.Key.SetSiblingIndex(item.Value);
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform tf = transform.GetChild(i);
                RectTransform rect = tf.GetComponent<RectTransform>();

                if (childsAnchoredPosition.ContainsKey(tf))
                {
                    rect.anchoredPosition = childsAnchoredPosition[tf];
                }
                else
                {
                    Debug.LogError("childsAnchoredPosition no contain " + tf.name);
                }
            }
        }

        // The callback index children.Count - 1 equals i; for example, with 8 cells and amount 3,
        // only cells 0, 1 and 2 receive data.
        for (int i = 0; i < transform.childCount; i++)      //获取子物体所有脚本对象
        {
            transform.GetChild(i).gameObject.SetActive(true);
            children.Add(transform.GetChild(i).GetComponent<RectTransform>());

            //回调赋值: only cells within amount get data
            if (children.Count - 1 < amount) UpdateChildrenCallback(children.Count - 1, transform.GetChild(i));
        }
        // The current position becomes the reference for the next scroll, and with 8 cells
        // realIndex starts at 7.
        startPosition = rectTransform.anchoredPosition;
        realIndex = children.Count - 1;
        hasInit = true;

        //显示或者隐藏任务
        for (int i = 0; i < minAmount && i < children.Count; i++)
        {
            children[i].gameObject.SetActive(i < amount);
        }

        //设置rectTransform实际宽高
        if (gridLayoutGroup.constraint == GridLayoutGroup.Constraint.FixedColumnCount)      //设置Layout Size宽高
        {
            // Integer division counts whole spare rows only: with minAmount 8, amount 3 and 2
            // columns, (8 - 3) / 2 = 2 rows of cellSize.y + spacing.y are removed, and the
            // half-filled row keeps its space; if amount is at least minAmount the value is not
            // positive and nothing changes.
            int redundancy = (minAmount - amount) / gridLayoutGroup.constraintCount;        //多余的格子，需要缩减RectTransform的高度
            if (redundancy > 0)
            {
                rectTransform.sizeDelta -= new Vector2(0, (gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y) * redundancy);
            }
        }
        else
        {
            // Taken for every constraint other than FixedColumnCount, and shrinks the width by
            // whole spare columns.
            int redundancy = (minAmount - amount) / gridLayoutGroup.constraintCount;        //多余的格子，需要缩减RectTransform的宽度
            if (redundancy > 0)
            {
                rectTransform.sizeDelta -= new Vector2((gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x) * redundancy, 0);
            }
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// 视图开始监听
    /// </summary>
    /// <param name="data"></param>
    public void ScrollCallback(Vector2 data)
    {
        // The normalized value passed by the ScrollRect is not used; UpdateChildren reads the
        // content position itself.
        UpdateChildren();
    }

    /// <summary>
    /// 更新子物体
    /// </summary>
    void UpdateChildren()
    {
        if (transform.childCount < minAmount)            //无限滚动一般用于数量比较多的情况下，因此最小量必须是填充满Gird Layout, 最大量不做限制
            return;

        // Compared with startPosition, which every pass that reaches the end or an early return
        // overwrites, so only the movement since the previous callback decides the direction.
        Vector2 offset = rectTransform.anchoredPosition;        //记录滚动偏移值

        // A fixed column count means rows are recycled vertically; any other constraint is handled
        // as horizontal scrolling of columns.
        if (gridLayoutGroup.constraint == GridLayoutGroup.Constraint.FixedColumnCount)      //判断方向
        {
            if (offset.y - startPosition.y > 0)     //垂直向下滚动
            {
                // Once the last cell already shows item amount - 1 there is nothing further to
                // load, so the pass stops; for example, with amount 20 this happens at realIndex
                // 19.
                if (realIndex >= amount - 1)
                {
                    startPosition = offset;
                    return;
                }

                // The first row is recycled once the point one cell height below children[0] has
                // risen to or above the ScrollRect's own origin in world space.
                float viewPos = scrollRect.transform.TransformPoint(Vector3.zero).y;
                Vector3 tempPos = new Vector3(children[0].anchoredPosition.x, children[0].anchoredPosition.y - gridLayoutGroup.cellSize.y, 0);
                if (transform.TransformPoint(tempPos).y >= viewPos)
                {
                    // Each cell of the top row moves to the end of the sibling order and is placed
                    // one cell plus spacing below children[Count - 1]; the list is not rebuilt
                    // inside the loop, so every cell of the row gets the same y.
                    for (int i = 0; i < gridLayoutGroup.constraintCount; i++)
                    {
                        children[i].SetAsLastSibling();
                        children[i].anchoredPosition = new Vector2(children[i].anchoredPosition.x, children[children.Count - 1].anchoredPosition.y - gridLayoutGroup.cellSize.y - gridLayoutGroup.spacing.y);
                        // Each cell advances realIndex by one, and cells past the data end are
                        // hidden instead of filled: with amount 10, realIndex 8 and 3 columns,
                        // index 9 gets data while 10 and 11 are hidden.
                        realIndex++;
                        if (realIndex > amount - 1)
                        {
                            children[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            UpdateChildrenCallback(realIndex, children[i]);
                        }
                    }

                    //滚动条高度随着滚动递减
                    rectTransform.sizeDelta += new Vector2(0, (gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y));
                    // The list is rebuilt in the new sibling order, so children[0] again names the
                    // top row and children[Count - 1] the bottom row for the next pass.
                    for (int i = 0; i < children.Count; i++)        //每次滚动后需刷新Content内容器里子物体的RectTransform信息，确保一直滚动，宽高保持最新
                    {
                        children[i] = transform.GetChild(i).GetComponent<RectTransform>();
                    }
                }
            }
            else    //垂直向上滚动
            {
                // Returns while realIndex + 1 is at most the cell count: with 8 cells realIndex
                // starts at 7, so nothing is brought back above until at least one row has been
                // moved to the bottom.
                if (realIndex + 1 <= children.Count)
                {
                    startPosition = offset;
                    return;
                }

                RectTransform viewRect = scrollRect.GetComponent<RectTransform>();
                Vector3 tempHight = new Vector3(0, -viewRect.rect.height - gridLayoutGroup.spacing.y, 0);      //加上偏差gridLayoutGroup.spacing.y值，通过子物体坐标顶部y值与scrollRect底部y值对比
                float viewPosHigh = scrollRect.transform.TransformPoint(tempHight).y;
                Vector3 tempPos = new Vector3(children[children.Count - 1].anchoredPosition.x, children[children.Count - 1].anchoredPosition.y, 0);
                // The bottom row is recycled once the last cell has dropped below a point one view
                // height plus spacing under the ScrollRect's origin.
                if (transform.TransformPoint(tempPos).y < viewPosHigh)
                {
                    for (int i = 0; i < gridLayoutGroup.constraintCount; i++)
                    {
                        // The last constraintCount cells move to the front of the sibling order
                        // and sit one cell plus spacing above children[0]; they are reactivated
                        // because they may have been hidden past the data end.
                        children[children.Count - 1 - i].SetAsFirstSibling();
                        children[children.Count - 1 - i].anchoredPosition = new Vector2(children[children.Count - 1 - i].anchoredPosition.x, children[0].anchoredPosition.y + gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y);
                        children[children.Count - 1 - i].gameObject.SetActive(true);       //开始行，取消隐藏

                        UpdateChildrenCallback(realIndex - children.Count - i, children[children.Count - 1 - i]);
                    }
                    // One row's worth of indices is removed, matching the row just moved to the
                    // top.
                    realIndex -= gridLayoutGroup.constraintCount;

                    //滚动条高度随着滚动递增
                    rectTransform.sizeDelta -= new Vector2(0, (gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y));
                    for (int i = 0; i < children.Count; i++)        //每次滚动后需刷新Content内容器里子物体的RectTransform信息，确保一直滚动
                    {
                        children[i] = transform.GetChild(i).GetComponent<RectTransform>();
                    }
                }
            }
        }
        else    //水平滚动
        {
            // A falling x means the content moves left, which brings later columns into view.
            if (offset.x - startPosition.x < 0)     //水平左边滚动
            {
                if (realIndex >= amount - 1)
                {
                    startPosition = offset;
                    return;
                }

                // Mirrors the vertical case on x: the first column is recycled once its position
                // plus one cell width reaches or passes the ScrollRect's origin to the left.
                float viewPos = scrollRect.transform.TransformPoint(Vector3.zero).x;
                Vector3 tempPos = new Vector3(children[0].anchoredPosition.x + gridLayoutGroup.cellSize.x, children[0].anchoredPosition.y, 0);      //左边
                if (transform.TransformPoint(tempPos).x <= viewPos)
                {
                    for (int i = 0; i < gridLayoutGroup.constraintCount; i++)
                    {
                        children[i].SetAsLastSibling();
                        // Each cell of the first column is placed one cell width plus spacing to
                        // the right of the unchanged children[Count - 1].
                        children[i].anchoredPosition = new Vector2(children[children.Count - 1].anchoredPosition.x + gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x, children[i].anchoredPosition.y);
                        realIndex++;

                        if (realIndex > amount - 1)
                        {
                            children[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            UpdateChildrenCallback(realIndex, children[i]);
                        }

                    }
                    // The content widens by one column, matching the column added on the right.
                    rectTransform.sizeDelta += new Vector2(gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x, 0);
                    for (int i = 0; i < children.Count; i++)        //每次滚动后需刷新Content内容器里子物体的RectTransform信息，确保一直滚动
                    {
                        children[i] = transform.GetChild(i).GetComponent<RectTransform>();
                    }
                }
            }
            else    //水平右边滚动
            {
                if (realIndex + 1 <= children.Count)
                {
                    startPosition = offset;
                    return;
                }

                RectTransform viewRect = scrollRect.GetComponent<RectTransform>();
                // The right limit is one view width plus spacing to the right of the ScrollRect's
                // origin; the last column is recycled once it reaches or passes it.
                Vector3 tempHight = new Vector3(viewRect.rect.width + gridLayoutGroup.spacing.x, 0, 0);
                float viewPosHigh = scrollRect.transform.TransformPoint(tempHight).x;
                Vector3 tempPos = new Vector3(children[children.Count - 1].anchoredPosition.x, children[children.Count - 1].anchoredPosition.y, 0);  //右边
                if (transform.TransformPoint(tempPos).x >= viewPosHigh)
                {
                    for (int i = 0; i < gridLayoutGroup.constraintCount; i++)
                    {
                        children[children.Count - 1 - i].SetAsFirstSibling();
                        // Each cell of the last column is placed one cell width plus spacing to
                        // the left of children[0], which is not updated inside the loop.
                        children[children.Count - 1 - i].anchoredPosition = new Vector2(children[0].anchoredPosition.x - gridLayoutGroup.cellSize.x - gridLayoutGroup.spacing.x, children[children.Count - 1 - i].anchoredPosition.y);
                        children[children.Count - 1 - i].gameObject.SetActive(true);   //开始行，取消隐藏

                        UpdateChildrenCallback(realIndex - children.Count - i, children[children.Count - 1 - i]);
                    }
                    rectTransform.sizeDelta -= new Vector2(gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x, 0);
                    for (int i = 0; i < children.Count; i++)        //每次滚动后需刷新Content内容器里子物体的RectTransform信息，确保一直滚动
                    {
                        children[i] = transform.GetChild(i).GetComponent<RectTransform>();
                    }
                    // The list rebuild above does not read realIndex, so lowering it after the
                    // rebuild gives the same result as doing it before.
                    realIndex -= gridLayoutGroup.constraintCount;
                }
            }
        }
        // Updated whether or not a row moved, so the next callback measures only new movement.
        startPosition = offset;
    }

    void UpdateChildrenCallback(int index, Transform trans)
    {
        // With no listener set, cells are still moved and shown but receive no data.
        if (updateChildrenCallback != null)
        {
            updateChildrenCallback(index, trans);
        }
    }

    /// <summary>
    /// 设置数量
    /// </summary>
    /// <param name="count">数量</param>
    public void SetAmount(int count)
    {
        // The new count takes effect only when InitChildren resumes one frame later, so cells are
        // not refilled until then.
        amount = count;

        StartCoroutine(InitChildren());   //重新刷新（最好不要在数据变化后，掉用此方法，必须进入该界面重新调用此方法，否则ScrollRect无法响应无限滚动)
    }

    //回调
    public delegate void UpdateChildrenCallbackDelegateRank(int index, Transform trans);   //声明要绑定的函数类型
}
