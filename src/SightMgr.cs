/*
 * Provides quarter-turn and half-turn formulas that rotate sight offsets between the four facing
 * directions. It also sets a fixed sprite angle per axis and computes a z value for sight pieces
 * from the look direction. Every formula writes into one shared two-element array and returns it,
 * so a caller that keeps a result must copy it before the next call.
 */
using UnityEngine;

public class SightMgr : MonoBehaviour {

    //상하좌우 4방향을 기본으로 해서 세팅
    private float[] targetPosition = new float[2];

    #region 회전별 좌표 변환 계산식
    //1. 아래에서 왼쪽
    public float[] DownToLeft(float x, float y)
    {
        // (x,y) becomes (y,-x), a quarter turn clockwise: the downward offset (0,-1) becomes
        // (-1,0), pointing left.
        targetPosition[0] = y;
        targetPosition[1] = -x;

        return targetPosition;
    }

    //2. 위에서 왼쪽
    public float[] UpToLeft(float x, float y)
    {
        // (x,y) becomes (-y,x), a quarter turn counterclockwise: the upward offset (0,1) becomes
        // (-1,0).
        targetPosition[0] = -y;
        targetPosition[1] = x;

        return targetPosition;
    }

    //3. 오른쪽에서 왼쪽
    public float[] RightToLeft(float x, float y)
    {
        // This is a half turn: (2,0) on the right becomes (-2,0).
        targetPosition[0] = -x;
        targetPosition[1] = -y;

        return targetPosition;
    }

    //4. 왼쪽에서 위
    public float[] LeftToUp(float x, float y)
    {
        targetPosition[0] = y;
        targetPosition[1] = -x;

        return targetPosition;
    }

    //5. 오른쪽에서 위
    public float[] RightToUp(float x, float y)
    {
        targetPosition[0] = -y;
        targetPosition[1] = x;

        return targetPosition;
    }

    //6. 아래에서 위
    public float[] DownToUp(float x, float y)
    {
        targetPosition[0] = -x;
        targetPosition[1] = -y;

        return targetPosition;
    }

    //7. 아래에서 오른쪽
    public float[] DownToRight(float x, float y)
    {
        targetPosition[0] = -y;
        targetPosition[1] = x;

        return targetPosition;
    }

    //8. 위에서 오른쪽
    public float[] UpToRight(float x, float y)
    {
        targetPosition[0] = y;
        targetPosition[1] = -x;

        return targetPosition;
    }

    //9. 왼쪽에서 오른쪽
    public float[] LeftToRight(float x, float y)
    {
        targetPosition[0] = -x;
        targetPosition[1] = -y;

        return targetPosition;
    }

    //10. 왼쪽에서 아래
    public float[] LeftToDown(float x, float y)
    {
        targetPosition[0] = -y;
        targetPosition[1] = x;

        return targetPosition;
    }

    //11. 오른쪽에서 아래
    public float[] RightToDown(float x, float y)
    {
        targetPosition[0] = y;
        targetPosition[1] = -x;

        return targetPosition;
    }

    //12. 위에서 아래
    public float[] UpToDown(float x, float y)
    {
        targetPosition[0] = -x;
        targetPosition[1] = -y;

        return targetPosition;
    }
    #endregion

    #region 시야 스프라이트의 회전 계산식

    public void ToLeft(SightState sight)
    {
        // Left and right share angle 0, and up and down share 90. These set only which axis the
        // sprite lies on, not which way along it it faces.
        sight.transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
    }

    public void ToRight(SightState sight)
    {
        sight.transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
    }

    public void ToUp(SightState sight)
    {
        sight.transform.eulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
    }

    public void ToDown(SightState sight)
    {
        sight.transform.eulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
    }

    #endregion





    //방향에 따라 시야가 게임화면 위아래 타일들에 붙어보이는 문제를 방지하기 위해 z-order 변경
    
    public float GetSightZ(ZombieManager.EnumLookDirection lookDir, int order)
    {
        // Order 3 looking Up gives 32, and looking Down gives -28. Every other direction returns 2
        // whatever the order.
        switch (lookDir)
        {
            case ZombieManager.EnumLookDirection.Up:
                return order * 10 + 2; //2 : 타일 z-order + 2
            case ZombieManager.EnumLookDirection.Down:
                return order * -10 + 2; //2 : 타일 z-order + 2
            default: return 2;
        }
    }
}
