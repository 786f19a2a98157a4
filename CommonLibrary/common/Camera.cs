using System;
using Microsoft.Xna.Framework;

namespace CommonLibrary.common
{
	/// <summary>
	/// The view onto the world. The game is laid out for a preferred back buffer (1280x720); the
	/// camera shows that much of the world around its focus point, the centre of the view. A
	/// subject area (the map's bounds) bounds the view: the focus is kept where the view stays
	/// inside it, and centred on it along a side the area is too small to fill.
	/// <para>
	/// The picture is scaled to fit the real viewport, keeping its shape; the space left above and
	/// below is covered by letterbox bars of getBarsHeight (in preferred-size units), and space
	/// left at the sides is shared equally. Before a subject area is set the view is not bounded,
	/// and it starts on the preferred-size area at the origin.
	/// </para>
	/// </summary>
	public class Camera : GameComponent
	{
		private readonly int preferredWidth;
		private readonly int preferredHeight;

		private Vector2 focusPoint;
		private Rectangle subjectArea;
		private bool subjectAreaSet;

		private Matrix scaleMatrix;
		private int barsHeight;

		public Camera(Game game, int preferredWidth, int preferredHeight, int viewportWidth, int viewportHeight)
			: base(game)
		{
			this.preferredWidth = preferredWidth;
			this.preferredHeight = preferredHeight;
			this.focusPoint = new Vector2(preferredWidth / 2, preferredHeight / 2);
			this.calculateScaleMatrix(viewportWidth, viewportHeight);
		}

		/// <summary>
		/// The world area in view: the preferred size around the focus point.
		/// </summary>
		public Rectangle getViewableArea()
		{
			return new Rectangle((int)(this.focusPoint.X - this.preferredWidth / 2), (int)(this.focusPoint.Y - this.preferredHeight / 2), this.preferredWidth, this.preferredHeight);
		}

		/// <summary>
		/// Where something of the given size is drawn to sit in the middle of the view.
		/// </summary>
		public Vector2 getTopLeftIfICentreThis(Vector2 size)
		{
			return this.focusPoint - size / 2;
		}

		/// <summary>
		/// Where a rectangle of this size is drawn to sit in the middle of the view.
		/// </summary>
		public Vector2 getTopLeftIfICentreThis(Rectangle rectangle)
		{
			return this.getTopLeftIfICentreThis(new Vector2(rectangle.Width, rectangle.Height));
		}

		public Vector2 getFocusPoint()
		{
			return this.focusPoint;
		}

		/// <summary>
		/// Centres the view on a point, as near as the subject area allows.
		/// </summary>
		public void setFocusPoint(Vector2 focus)
		{
			if (this.subjectAreaSet)
			{
				focus.X = bound(focus.X, this.subjectArea.Left, this.subjectArea.Right, this.preferredWidth);
				focus.Y = bound(focus.Y, this.subjectArea.Top, this.subjectArea.Bottom, this.preferredHeight);
			}

			this.focusPoint = focus;
		}

		/// <summary>
		/// The focus along one side: far enough from both ends that the view stays inside them, or
		/// between them when the view is wider than they are apart.
		/// </summary>
		private static float bound(float focus, int low, int high, int viewSize)
		{
			if (high - low <= viewSize)
			{
				return (low + high) / 2f;
			}

			return MathHelper.Clamp(focus, low + viewSize / 2f, high - viewSize / 2f);
		}

		/// <summary>
		/// Bounds the view to an area (a map's bounds) and moves the focus inside it.
		/// </summary>
		public void setSubjectArea(Rectangle area)
		{
			this.subjectArea = area;
			this.subjectAreaSet = true;
			this.setFocusPoint(this.focusPoint);
		}

		public Rectangle getSubjectArea()
		{
			return this.subjectArea;
		}

		/// <summary>
		/// Maps the world onto the screen: the view's top-left corner to the picture's, then the
		/// scale matrix.
		/// </summary>
		public Matrix getMatrix()
		{
			return Matrix.CreateTranslation(this.preferredWidth / 2 - this.focusPoint.X, this.preferredHeight / 2 - this.focusPoint.Y, 0) * this.scaleMatrix;
		}

		/// <summary>
		/// Maps the preferred-size screen onto the viewport, below the top letterbox bar.
		/// </summary>
		public Matrix getScaleMatrix()
		{
			return this.scaleMatrix;
		}

		/// <summary>
		/// The height of each letterbox bar, in preferred-size units; 0 when there are none.
		/// </summary>
		public int getBarsHeight()
		{
			return this.barsHeight;
		}

		/// <summary>
		/// Fits the picture to the graphics device's viewport again, after a resize.
		/// </summary>
		public void calculateScaleMatrix()
		{
			this.calculateScaleMatrix(this.Game.GraphicsDevice.Viewport.Width, this.Game.GraphicsDevice.Viewport.Height);
		}

		private void calculateScaleMatrix(int viewportWidth, int viewportHeight)
		{
			float scale = Math.Min((float)viewportWidth / this.preferredWidth, (float)viewportHeight / this.preferredHeight);
			this.barsHeight = (int)((viewportHeight / scale - this.preferredHeight) / 2);
			float sideSpace = (viewportWidth / scale - this.preferredWidth) / 2;
			this.scaleMatrix = Matrix.CreateTranslation(sideSpace, this.barsHeight, 0) * Matrix.CreateScale(scale);
		}
	}
}
