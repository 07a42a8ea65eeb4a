/*
 * Tracks where a drag points on the field, in touch coordinates, for the cursor controller.
 * Initialize fixes the start point. Update adds each frame's mouse movement to the last target and
 * passes it through UpdateSub, which clamps it, may lock it to one axis and, in the short one-cell
 * window, caps its distance. UpdateFix must follow each Update to carry the result into bef.
 * SetOneHexMove turns a quick short flick into a one-cell move when the drag ends.
 */
using UnityEngine;
using System.Drawing;

namespace Seq_Picross
{
    public class PrsMoveTargetPos
    {
        PrsDefine.E_InputMode m_inputMode;
        PrsInputBtn.E_InputType m_inputType;
        /// <summary>
        /// Begin is the drag start, used for axis locking and the distance cap. Bef and now are the
        /// previous and current targets, and m_touchPosBef is the mouse position in the last frame.
        /// </summary>
        Vector2 m_targetPosBegin;
        Vector2 m_targetPosBef;
        Vector2 m_targetPosNow;
        Vector2 m_touchPosBef;
        float m_touchTime;
        bool m_isMoved;
        PrsSizeCalc m_prsSize;

        /// <summary>
        /// Set once per drag on the first cell change and kept until the next Initialize.
        /// </summary>
        E_DirLock m_dirLock;
        enum E_DirLock
        {
            Non,
            H,//水平方向動
            V,//垂直方向動
        }

        /// <summary>
        /// Seconds of holding and millimetres of travel that bound the one-cell window.
        /// </summary>
        const float C_OneHexMoveTime = 0.2f;
        const float C_OneHexMoveMM = 2.0f;

        public PrsMoveTargetPos(PrsSizeCalc prsSize)
        {
            m_prsSize = prsSize;
        }
        public Vector2 bef { get { return m_targetPosBef; } }
        public Vector2 now { get { return m_targetPosNow; } }

        public void Initialize( PrsDefine.E_InputMode inputMode,  PrsInputBtn.E_InputType inputType,  Vector2 pos)
        {
            m_inputMode = inputMode;
            m_inputType = inputType;
            m_targetPosBegin = pos;
            m_targetPosBef = pos;
            m_targetPosNow = pos;
            m_touchPosBef = Input.mousePosition;
            m_dirLock = E_DirLock.Non;
            m_touchTime = 0;
            m_isMoved = false;
        }

        /// <summary>
        /// 管理マスの更新
        /// </summary>
        public  void Update()
        {
            // ボタンが押されていない時には、開始しない
            if (!Input.GetMouseButton(0))
                return;
            // Mouse movement since the last frame, added below to the clamped previous target.
            Vector2 moveMousePos = (Vector2)(Input.mousePosition) - m_touchPosBef;
            // カーソル移動が少しでもわかるようにするならこれを使うべき
            m_touchPosBef = Input.mousePosition;

            // The press frame does not count toward the hold time.
            if (!Input.GetMouseButtonDown(0))
            {
                m_touchTime += Time.deltaTime;
            }

            // 移動して無くても戻ってきちゃうことがあるので
            m_targetPosBef = m_prsSize.ClampPos_TouchMatrix(m_targetPosBef);
            Vector2 targetPosNow = m_targetPosBef + moveMousePos;

            // Axis locking applies in every case except moving in Cursor mode.
            bool isDirLock = true;
            if (m_inputMode == PrsDefine.E_InputMode.Cursor)
            {
                if (m_inputType == PrsInputBtn.E_InputType.eInput_None)
                {
                    isDirLock = false;
                }
            }
            UpdateSub(targetPosNow, isDirLock);
        }
        private void UpdateSub(Vector2 targetPosNow, bool isDirLock)
        {
            // 外部からずれた時に戻す
            targetPosNow = m_prsSize.ClampPos_TouchMatrix(targetPosNow);

            // 方向が決定してなければ
            Point indexVhBef = m_prsSize.ToInfieldHexIndex(m_targetPosBef);
            Point indexVhNow = m_prsSize.ToInfieldHexIndex(targetPosNow);

            // 移動検知
            if (indexVhBef.X != indexVhNow.X
            ||  indexVhBef.Y != indexVhNow.Y)
            {
                // Records any cell change during the drag; once it is set, SetOneHexMove refuses.
                m_isMoved = true;
            }

            if (isDirLock)
            {
                if (m_dirLock == E_DirLock.Non)
                {
                    if (indexVhBef.X != indexVhNow.X
                    ||  indexVhBef.Y != indexVhNow.Y)
                    {
                        Vector2 dir = targetPosNow - m_targetPosBef;
                        dir.x = Mathf.Abs(dir.x);
                        dir.y = Mathf.Abs(dir.y);
                        // The larger displacement picks the axis, with a tie choosing horizontal.
                        // For example, a move of (30, -12) locks H.
                        if (dir.x >= dir.y)
                        {
                            m_dirLock = E_DirLock.H;
                        }
                        else
                        {
                            m_dirLock = E_DirLock.V;
                        }
                    }

                }
            }
            switch(m_dirLock)
            {
                case E_DirLock.H: 
                    {
                        // The locked axis is pinned to the drag's start rather than the previous
                        // frame, so small drift never accumulates.
                        targetPosNow.y = m_targetPosBegin.y;
                    }
                    break;
                case E_DirLock.V: 
                    {
                        targetPosNow.x = m_targetPosBegin.x;
                    }
                    break;
            }
            if( isInOneHexMove)
            {
                Vector2 endTouchVec = targetPosNow - m_targetPosBegin;
                //移動可能限界
                float chipSize = m_prsSize.ToTouchMatrixSize(PicrossResData.mainGame.chipSize);
                // Within the window the target cannot move more than 1.4 chip sizes from the
                // start. With a chip size of 40, a drag of (80, 0) becomes (56, 0).
                float sizeLimit = chipSize * 1.4f;
                if (endTouchVec.magnitude > sizeLimit)
                {
                    targetPosNow =
                        m_targetPosBegin + endTouchVec.normalized * sizeLimit;
                }
            }
            m_targetPosNow = targetPosNow;
        }
        /// <summary>
        /// 最終Updateの調整（帳尻合わせ）
        /// </summary>
        public void UpdateFix()
        {
            m_targetPosBef = m_targetPosNow;
        }

        public Vector2 infieldLocalCameraMatrixPos
        {
            get 
            {
                // Returns now in camera-local coordinates, with the axis across the lock snapped
                // to the cell centre so the icons run along the row or column.
                Vector2 posRet = m_prsSize.ToInfieldLocalCameraMatrixPos(m_targetPosNow);
                
                Vector2 hexCenter = m_prsSize.ToInfieldHexCenterPos(m_targetPosNow);
                switch(m_dirLock)
                {
                    case E_DirLock.H:
                        {
                            posRet.y = hexCenter.y;
                        }
                        break;
                    case E_DirLock.V:
                        {
                            posRet.x = hexCenter.x;
                        }
                        break;
                }
                return posRet;
            }
        }
        /// <summary>
        /// True only in Cursor mode, while moving, and within 0.2 seconds of the press.
        /// </summary>
        public bool isInOneHexMove
        {
            get
            {
                // 1マスだけ移動させることができるか？

                // カーソルモードの時のみ
                if (m_inputMode != PrsDefine.E_InputMode.Cursor)
                    return false;

                // 移動モードの場合だけ
                if (m_inputType != PrsInputBtn.E_InputType.eInput_None)
                    return false;

                // これタッチ開始から短い場合にだけ
                return (m_touchTime < C_OneHexMoveTime);
            }
        }
        //1マスぐらいで止まる？
        public bool SetOneHexMove()
        {
            // 再起不能？
            if (isInOneHexMove == false)
                return false;
            // 移動してた？
            if (m_isMoved)
                return false;

            // 規定ミリ以下只
            float dpi = Screen.dpi;
            // When the screen reports no DPI, 127 is used.
            if (dpi == 0) dpi = 127;// なんかブッキラ棒な値だな・・・
            var touchVec = m_targetPosNow - m_targetPosBegin;
            var inchTouch = touchVec.magnitude / dpi;
            // For example, 30 pixels at 254 dpi is about 0.118 inch, or 3 mm, which is above the 2
            // mm minimum, so the move goes ahead. Shorter flicks are ignored.
            var mmTouch = inchTouch * 25.4f;
            if (mmTouch < C_OneHexMoveMM)
                return false;

            //方向てきとー
            float chipSize = m_prsSize.ToTouchMatrixSize(PicrossResData.mainGame.chipSize);
            // The target is pushed two chip sizes along the flick and run through UpdateSub with
            // locking on. Since the window is still open, the 1.4 cap pulls it back, for example
            // from 80 to 56 with a chip size of 40, which lands in the neighbouring cell when
            // starting from a cell centre.
            var oneHexMove = m_targetPosBegin + touchVec.normalized * chipSize * 2.0f; ;
            UpdateSub(oneHexMove,true);
            return true;
        }
    }
}
