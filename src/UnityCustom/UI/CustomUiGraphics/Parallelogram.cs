/*
 * Draws a UI quad that fills its RectTransform with each side edge slanted by its own angle, as a
 * two-triangle mesh in the graphic's color. Corners are first computed in rect-normalized units
 * relative to the pivot, then scaled to the rect size. Setting either angle through its property
 * marks the vertices dirty so the mesh is rebuilt, and ExecuteInEditMode keeps it drawn in the
 * editor.
 */
namespace UnityCustom.UI.CustomUiGraphics
{
    using UnityEngine;
    using UnityEngine.UI;
    [ExecuteInEditMode]
    public class Parallelogram : MaskableGraphic
    {
        private const int C_CORNERS_CNT = 4;
        /// <summary>
        /// The enum values double as vertex indices in AddTriangle, so they must match the order of
        /// the AddVert calls.
        /// </summary>
        private enum Corners : int
        {
            BOTTOM_LEFT = 0,
            TOP_LEFT,
            TOP_RIGHT,
            BOTTOM_RIGHT
        }

        [System.NonSerialized]
        private Vector2[] m_corners = null;

        [Header("Parallelegram")]
        [SerializeField]
        private float m_leftAngle = 15f;
        [SerializeField]
        private float m_rightAngle = 15f;

#region Mesh Creation
        private void InitCorners()
        {
            m_corners = new Vector2[C_CORNERS_CNT];
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            if(m_corners == null)
            {
                InitCorners();
            }

            // Half the horizontal run of the slanted edge in normalized width units, applied in
            // opposite directions at each end. Example: 100 × 50 rect, 45°: tan = 1, so 1 × 50 /
            // 100 × 0.5 = 0.25, i.e. 25 px at each end, 50 px in total over a 50 px height.
            float angleShiftX = Mathf.Tan(m_leftAngle * Mathf.Deg2Rad) * rectTransform.rect.height / rectTransform.rect.width * 0.5f;

            // Subtracting the pivot makes the corners relative to it: a centered pivot (0.5, 0.5)
            // puts the bottom-left corner at (-0.5, -0.5) before the shift.
            m_corners[(int)Corners.BOTTOM_LEFT] = -rectTransform.pivot + Vector2.left * angleShiftX;
            m_corners[(int)Corners.TOP_LEFT] = -rectTransform.pivot + Vector2.up + Vector2.right * angleShiftX;

            // The right edge uses its own angle, and its top moves right while its bottom moves
            // left, so equal angles give a parallelogram and unequal ones a trapezoid.
            angleShiftX = Mathf.Tan(m_rightAngle * Mathf.Deg2Rad) * rectTransform.rect.height / rectTransform.rect.width * 0.5f;
            m_corners[(int)Corners.TOP_RIGHT] = -rectTransform.pivot + Vector2.one + Vector2.right * angleShiftX;
            m_corners[(int)Corners.BOTTOM_RIGHT] = -rectTransform.pivot + Vector2.right + Vector2.left * angleShiftX;

            for(int i = 0; i < C_CORNERS_CNT; i++)
            {
                // Converts normalized corners to local units: (-0.75, -0.5) on a 100 × 50 rect
                // becomes (-75, -25).
                m_corners[i].Scale(rectTransform.rect.size);
            }

            // The mesh is rebuilt from scratch on every populate call.
            vh.Clear();
            UIVertex vertex =  UIVertex.simpleVert;
            vertex.position = m_corners[(int)Corners.BOTTOM_LEFT];
            vertex.color = color;
            vh.AddVert(vertex);

            vertex.position = m_corners[(int)Corners.TOP_LEFT];
            vertex.color = color;
            vh.AddVert(vertex);

            vertex.position = m_corners[(int)Corners.TOP_RIGHT];
            vertex.color = color;
            vh.AddVert(vertex);

            vertex.position = m_corners[(int)Corners.BOTTOM_RIGHT];
            vertex.color = color;
            vh.AddVert(vertex);

            // Two triangles sharing the TOP_RIGHT–BOTTOM_LEFT diagonal cover the quad.
            vh.AddTriangle((int)Corners.BOTTOM_LEFT, (int)Corners.TOP_LEFT, (int)Corners.TOP_RIGHT);
            vh.AddTriangle((int)Corners.TOP_RIGHT, (int)Corners.BOTTOM_RIGHT, (int)Corners.BOTTOM_LEFT);
        }
#endregion
#region properties

        public float RightAngle
        {
            get { return m_rightAngle; }
            // The setter marks the vertices dirty so the mesh picks up the new angle on the next
            // rebuild.
            set { m_rightAngle = value; SetVerticesDirty(); }
        }

        public float LeftAngle
        {
            get { return m_leftAngle; }
            set { m_leftAngle = value; SetVerticesDirty(); }
        }

#endregion
    }
}
