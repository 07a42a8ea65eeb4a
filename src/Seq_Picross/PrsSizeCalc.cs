/*
 * Converts between touch positions in pixels and camera-local positions on a square field of
 * fieldChipNum by fieldChipNum cells. The field's top-left corner is at fieldStartX, fieldStartY,
 * and rows run downward as y decreases. Touch points are centred on the screen and scaled by the
 * camera's orthographicSize; the reverse divides and un-centres. Built on these conversions, the
 * class tests whether a touch is in the field, clamps it inside, turns it into a cell index and
 * gives cell centres, reading all layout from PicrossResData.
 */
using UnityEngine;
using System.Drawing;

namespace Seq_Picross
{
	public class PrsSizeCalc
	{

		private GameObject m_gobjCamera;
		
		public PrsSizeCalc(GameObject gobjCamera)
		{
			m_gobjCamera=gobjCamera;
		}

		public Vector2 ToLocalCameraMatrixPos( Vector2 pos )
		{
			float orthographicSize = m_gobjCamera.GetComponent<Camera>().orthographicSize;
			// Screen.width / 2 is integer division. Example: on a 1280 by 720 screen with
			// orthographicSize 1, touch (740, 360) becomes (100, 0).
			pos.x -= Screen.width/2;
			pos.y -= Screen.height/2;
			
			pos.x *= orthographicSize;
			pos.y *= orthographicSize;

			return pos;
		}

		public Vector2 ToTouchMatrixPos( Vector2 pos )
		{
			// Reads the orthographic size through the camera's UICamera component, unlike
			// ToLocalCameraMatrixPos.
			float orthographicSize = m_gobjCamera.GetComponent<UICamera>().GetComponent<Camera>().orthographicSize;
			
			pos.x /= orthographicSize;
			pos.y /= orthographicSize;
			pos.x += Screen.width/2;
			pos.y += Screen.height/2;

			return pos;
		}

		public float ToTouchMatrixSize( float size )
		{
			Vector2 pos = new Vector2(0,0);
			Vector2 to = new Vector2( size, 0);
			// The screen offsets cancel in the difference, so the result is the absolute size
			// divided by orthographicSize.
			pos = ToTouchMatrixPos( pos );
			to = ToTouchMatrixPos( to );
			return (to-pos).magnitude;
		}

		public bool IsInfieldMargined( Vector2 pos, bool calcMargine )
		{
			float chipSize = PicrossResData.mainGame.chipSize;
			int chipNum = PicrossResData.fieldChipNum;
			float fieldStartX = PicrossResData.mainGame.fieldStartX;
			float fieldEndX = fieldStartX + chipSize * chipNum;
			float fieldStartY = PicrossResData.mainGame.fieldStartY;
			float fieldEndY = fieldStartY - chipSize * chipNum;

			if( calcMargine ){
				// The margin grows the accepted area by half a cell on every side.
				float margin = chipSize * 0.5f;
                fieldStartX -= margin;
                fieldEndX += margin;
                fieldStartY += margin;
                fieldEndY -= margin;
	        }
		
            pos = ToLocalCameraMatrixPos(pos);
	        // The left and top edges count as inside and the right and bottom edges as outside,
	        // matching how cell indexes are truncated.
	        if( fieldStartX <= pos.x && pos.x < fieldEndX &&
				fieldStartY >= pos.y && pos.y > fieldEndY){
				
	            return true;
	        }
			return false;
		}

	    public Vector2 ToInfieldHexCenterPos( Vector2 pos )
	    {
			// The point is clamped into the field first, so a touch outside maps to the nearest
			// edge cell.
			Point hex = ToInfieldHexIndex(pos);
			float chipSize = PicrossResData.mainGame.chipSize;
			float fieldStartX = PicrossResData.mainGame.fieldStartX;
			float fieldStartY = PicrossResData.mainGame.fieldStartY;

			return new Vector2(fieldStartX + chipSize * (hex.X + 0.5f), fieldStartY - chipSize * (hex.Y + 0.5f));
		}
		
		public Vector2 GetCursorCenterPos_AsTouchMatrix(Point hex)
		{
			Vector2 pos = GetCursorCenterPos_AsLocalCameraMatrix(hex);
			return ToTouchMatrixPos(pos);
		}
		
		public Vector2 GetCursorCenterPos_AsLocalCameraMatrix(Point hex)
		{
			float chipSize = PicrossResData.mainGame.chipSize;
			float fieldStartX = PicrossResData.mainGame.fieldStartX;
			float fieldStartY = PicrossResData.mainGame.fieldStartY;

			return new Vector2(fieldStartX + chipSize * (hex.X + 0.5f), fieldStartY - chipSize * (hex.Y + 0.5f));
		}

	    public Point ToInfieldHexIndex(Vector2 pos)
		{
			float chipSize = PicrossResData.mainGame.chipSize;
			float fieldStartX = PicrossResData.mainGame.fieldStartX;
			float fieldStartY = PicrossResData.mainGame.fieldStartY;

			pos = ToInfieldLocalCameraMatrixPos(pos);

			// Truncation gives a 0-based column and row; for example, with fieldStartX -200 and
			// chipSize 40, x 30 gives column 230 / 40 = 5.
			return new Point((int)((pos.x - fieldStartX) / chipSize),
							 (int)((fieldStartY - pos.y) / chipSize));
		}
		
		public Vector2 ToInfieldLocalCameraMatrixPos(Vector2 touchPos)
		{
			float chipSize = PicrossResData.mainGame.chipSize;
			int chipNum = PicrossResData.fieldChipNum;
			float fieldStartX = PicrossResData.mainGame.fieldStartX;
			float fieldEndX = fieldStartX + chipSize * chipNum;
			float fieldStartY = PicrossResData.mainGame.fieldStartY;
			float fieldEndY = fieldStartY - chipSize * chipNum;

			Vector2 fieldPos = ToLocalCameraMatrixPos(touchPos);
			// Points on or past the right and bottom edges are pulled just inside, so the index
			// never reaches fieldChipNum. Example: with start -200, chipSize 40 and 10 cells, x
			// 250 becomes 199.999, which is column 9.
			float eps = 0.001f;
			if( fieldPos.x < fieldStartX )
			{
				fieldPos.x = fieldStartX;
			}
			if( fieldPos.x >= fieldEndX )
			{
				fieldPos.x = fieldEndX - eps;
			}
			if( fieldPos.y > fieldStartY )
			{
				fieldPos.y = fieldStartY;
			}
			if( fieldPos.y <= fieldEndY )
			{
				fieldPos.y = fieldEndY + eps;
			}
			return fieldPos;
		}

		public Vector2 ClampPos_TouchMatrix(Vector2 touchPos)
		{
			Vector2 fieldPos = ToInfieldLocalCameraMatrixPos(touchPos);
			return ToTouchMatrixPos(fieldPos);
		}
	}
}
