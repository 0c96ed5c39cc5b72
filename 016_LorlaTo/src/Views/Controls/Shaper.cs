using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace LorlaTo.Views.Controls
{
	/// <summary>
	/// Содержит методы для построения геометрических фигур
	/// </summary>
	public static class Shaper
	{
		/// <summary>
		/// Получить размеры выделения для набора стен
		/// </summary>
		/// <param name="walls">Набор стен</param>
		public static Rect GetBoundsWallElements(MapViewElement[] walls)
		{
			// Extremes start inverted so the first wall sets them; if no wall is present the
			// result is built from MaxValue/MinValue corners.
			var left = Double.MaxValue;
			var right = Double.MinValue;
			var top = Double.MaxValue;
			var bottom = Double.MinValue;
			foreach (var item in walls)
			{
				// Non-wall elements in the array are skipped and do not widen the bounds.
				var wall = item as MapViewWallElement;
				if (wall == null)
				{
					continue;
				}

				var rectWall = wall.BoundsPosition;
				if (rectWall.Left < left)
				{
					left = rectWall.Left;
				}

				if (rectWall.Right > right)
				{
					right = rectWall.Right;
				}

				if (rectWall.Top < top)
				{
					top = rectWall.Top;
				}

				if (rectWall.Bottom > bottom)
				{
					bottom = rectWall.Bottom;
				}
			}

			return new Rect(new Point(left, top), new Point(right, bottom));
		}

		/// <summary>
		/// Получение выделения для изогнутой стены
		/// </summary>
		/// <param name="begin">Начальная точка</param>
		/// <param name="end">Конечная точка</param>
		/// <param name="bend">Изгиб</param>
		/// <returns>Прямоугольник выделения</returns>
		public static Rect GetBoundsBentWallElement(Point begin, Point end, double bend)
		{
			var pathFigure = new PathFigure();
			pathFigure.StartPoint = begin;

			// Chord-to-radius relation r = chord / (2·sin(bend/2)); e.g. chord 10 with bend π/3
			// gives r = 10. Abs keeps negative bends valid; bend 0 divides by zero, so callers
			// only pass bent walls.
			var l = Math.Abs(MathShape.LengthLine(@begin, @end) / (2 * Math.Sin(bend / 2)));
			var arc = new ArcSegment();
			arc.Point = end;
			arc.Size = new Size(l, l);
			// The sign of bend picks the arc side; the ArcSegment is never marked large, so only
			// the minor arc is measured.
			arc.SweepDirection = bend > 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;
			pathFigure.Segments.Add(arc);

			var pathGeometry = new PathGeometry();
			pathGeometry.Figures.Add(pathFigure);
			return pathGeometry.Bounds;
		}

		/// <summary>
		/// Получение углов для стены
		/// </summary>
		/// <param name="p1">Начальная точка</param>
		/// <param name="p2">Конечная точка</param>
		/// <param name="width">Ширина стены</param>
		/// <param name="bend">Изгиб стены</param>
		/// <param name="c1">Начальный левый угол</param>
		/// <param name="c2">Начальный правый угол</param>
		/// <param name="c3">Конечный левый угол</param>
		/// <param name="c4">Конечный правый угол</param>
		public static void GetWallCorners(Point p1, Point p2, double width, double bend,
			out Point c1, out Point c2, out Point c3, out Point c4)
		{
			var axisX = MathShape.AngleAxisX(p1, p2);
			Vector vc;
			// Exact zero means straight wall: corners are offset by half the width along the
			// normal to the axis.
			if (bend == 0)
			{
				vc = new Vector(Math.Sin(axisX) * width / 2, -Math.Cos(axisX) * width / 2);
				c1 = p1 + vc;
				c2 = p1 - vc;
				c3 = p2 + vc;
				c4 = p2 - vc;
			}
			else
			{
				// For a bent wall each end's normal is turned by half the bend, so the end edges
				// point to the arc centre and c1/c3 swap sides relative to the straight case.
				var t = axisX + Math.PI / 2 - bend / 2;
				vc = new Vector(Math.Cos(t) * width / 2, Math.Sin(t) * width / 2);
				c1 = p1 - vc;
				c2 = p1 + vc;
				t = axisX + Math.PI / 2 + bend / 2;
				vc = new Vector(Math.Cos(t) * width / 2, Math.Sin(t) * width / 2);
				c3 = p2 - vc;
				c4 = p2 + vc;
			}
		}

		/// <summary>
		/// Получение углов для стены
		/// </summary>
		/// <param name="wall">Стена</param>
		/// <param name="c1">Начальный левый угол</param>
		/// <param name="c2">Начальный правый угол</param>
		/// <param name="c3">Конечный левый угол</param>
		/// <param name="c4">Конечный правый угол</param>
		public static void GetWallCorners(MapViewWallElement wall,
			out Point c1, out Point c2, out Point c3, out Point c4)
		{
			var axisX = MathShape.AngleAxisX(wall.StartPoint, wall.EndPoint);
			Vector vc;
			if (wall.Bend == 0)
			{
				vc = new Vector(Math.Sin(axisX) * wall.Width / 2, -Math.Cos(axisX) * wall.Width / 2);
				c1 = wall.StartPoint + vc;
				c2 = wall.StartPoint - vc;
				c3 = wall.EndPoint + vc;
				c4 = wall.EndPoint - vc;
			}
			else
			{
				var t = axisX + Math.PI / 2 - wall.Bend / 2;
				vc = new Vector(Math.Cos(t) * wall.Width / 2, Math.Sin(t) * wall.Width / 2);
				c1 = wall.StartPoint - vc;
				c2 = wall.StartPoint + vc;
				t = axisX + Math.PI / 2 + wall.Bend / 2;
				vc = new Vector(Math.Cos(t) * wall.Width / 2, Math.Sin(t) * wall.Width / 2);
				c3 = wall.EndPoint - vc;
				c4 = wall.EndPoint + vc;
			}
		}

		/// <summary>
		/// Получение левых углов для стены
		/// </summary>
		/// <param name="wall">Стена</param>
		/// <param name="c1">Начальный левый угол</param>
		/// <param name="c3">Конечный левый угол</param>
		public static void GetWallCornersSide1(MapViewWallElement wall, out Point c1, out Point c3)
		{
			// Unused corners are discarded; only the requested side is returned.
			Point c2, c4;
			GetWallCorners(wall.StartPoint, wall.EndPoint, wall.Width, wall.Bend, out c1, out c2, out c3, out c4);
		}

		/// <summary>
		/// Получение правых углов для стены
		/// </summary>
		/// <param name="wall">Стена</param>
		/// <param name="c2">Начальный правый угол</param>
		/// <param name="c4">Конечный правый угол</param>
		public static void GetWallCornersSide2(MapViewWallElement wall, out Point c2, out Point c4)
		{
			Point c1, c3;
			GetWallCorners(wall.StartPoint, wall.EndPoint, wall.Width, wall.Bend, out c1, out c2, out c3, out c4);
		}

		/// <summary>
		/// Получение левых углов для стены
		/// </summary>
		/// <param name="p1">Начальная точка</param>
		/// <param name="p2">Конечная точка</param>
		/// <param name="width">Ширина стены</param>
		/// <param name="bend">Изгиб стены</param>
		/// <param name="c1">Начальный левый угол</param>
		/// <param name="c3">Конечный левый угол</param>
		public static void GetWallCornersSide1(Point p1, Point p2, double width, double bend,
			out Point c1, out Point c3)
		{
			Point c2, c4;
			GetWallCorners(p1, p2, width, bend, out c1, out c2, out c3, out c4);
		}

		/// <summary>
		/// Получение правых углов для стены
		/// </summary>
		/// <param name="p1">Начальная точка</param>
		/// <param name="p2">Конечная точка</param>
		/// <param name="width">Ширина стены</param>
		/// <param name="bend">Изгиб стены</param>
		/// <param name="c2">Начальный правый угол</param>
		/// <param name="c4">Конечный правый угол</param>
		public static void GetWallCornersSide2(Point p1, Point p2, double width, double bend,
			out Point c2, out Point c4)
		{
			Point c1, c3;
			GetWallCorners(p1, p2, width, bend, out c1, out c2, out c3, out c4);
		}

		/// <summary>
		/// Получение центра окружности изогнутой стены
		/// </summary>
		/// <param name="startPoint">Начальная точка</param>
		/// <param name="endPoint">Конечная точка</param>
		/// <param name="bend">Изгиб</param>
		/// <param name="startCorner1">Левый угол начала стены</param>
		/// <param name="startCorner2">Правый угол начала стены</param>
		/// <returns>Центр окружности</returns>
		public static Point GetCenterPointWallBend(Point startPoint, Point endPoint, double bend,
			Point startCorner1, Point startCorner2)
		{
			// Same radius formula as the bounds; the centre lies along the start edge direction
			// from c1 to c2, flipped for negative bend.
			var l = Math.Abs(MathShape.LengthLine(startPoint, endPoint) / (2 * Math.Sin(bend / 2)));
			var alpha = MathShape.AngleAxisX(startCorner1, startCorner2);
			var v = bend > 0 ? new Vector(l * Math.Cos(alpha), l * Math.Sin(alpha))
				: new Vector(-l * Math.Cos(alpha), -l * Math.Sin(alpha));
			var center = startPoint + v;
			return center;
		}

		/// <summary>
		/// Получение центра окружности изогнутой стены
		/// </summary>
		/// <param name="startPoint">Начальная точка</param>
		/// <param name="endPoint">Конечная точка</param>
		/// <param name="bend">Изгиб</param>
		/// <returns>Центр окружности</returns>
		public static Point GetCenterPointWallBend(Point startPoint, Point endPoint, double bend)
		{
			var l = Math.Abs(MathShape.LengthLine(startPoint, endPoint) / (2 * Math.Sin(bend / 2)));
			// Without corners, the start normal is rebuilt as axis + π/2 − bend/2, matching the
			// direction used in GetWallCorners.
			var alpha = MathShape.AngleAxisX(startPoint, endPoint) + Math.PI / 2 - bend / 2;
			var v = bend > 0 ? new Vector(l * Math.Cos(alpha), l * Math.Sin(alpha))
				: new Vector(-l * Math.Cos(alpha), -l * Math.Sin(alpha));
			var center = startPoint + v;
			return center;
		}

		/// <summary>
		/// Получение радиуса окружности изогнутой стены
		/// </summary>
		/// <param name="startPoint">Начальная точка</param>
		/// <param name="endPoint">Конечная точка</param>
		/// <param name="bend">Изгиб</param>
		/// <returns>Радиус окружности</returns>
		public static double GetRadiusWallBend(Point startPoint, Point endPoint, double bend)
		{
			Point center = GetCenterPointWallBend(startPoint, endPoint, bend);
			return MathShape.LengthLine(startPoint, center);
		}

		#region для отрисовки стен

		/// <summary>
		/// Получение углов стены с учетом границ отрисовки
		/// </summary>
		/// <param name="p1">Начальная точка</param>
		/// <param name="p2">Конечная точка</param>
		/// <param name="width">Ширина стены</param>
		/// <param name="c1">Конечный левый первый угол</param>
		/// <param name="c2">Конечный правый первый угол</param>
		/// <param name="c3">Конечный левый второй угол</param>
		/// <param name="c4">Конечный правый второй угол</param>
		/// <param name="borderWidth">Границы отрисовки</param>
		public static void GetWallCornersWithBorderWidth(Point p1, Point p2, double width,
			out Point c1, out Point c2, out Point c3, out Point c4, double borderWidth)
		{
			var axisX = MathShape.AngleAxisX(p1, p2);
			// Both ends are pushed outward by borderWidth along the axis, and the half-width is
			// grown by the same amount, so the rectangle surrounds the wall by borderWidth on all
			// four sides.
			var vb = new Vector(borderWidth * Math.Cos(axisX), borderWidth * Math.Sin(axisX));
			p1 -= vb;
			p2 += vb;
			var vc = new Vector(Math.Sin(axisX) * (width / 2 + borderWidth), -Math.Cos(axisX) * (width / 2 + borderWidth));
			c1 = p1 + vc;
			c2 = p1 - vc;
			c3 = p2 + vc;
			c4 = p2 - vc;
		}

		#endregion для отрисовки стен

		#region для копирования элементов

		/// <summary>
		/// Получение смещения для стен при их копирование
		/// </summary>
		/// <param name="navigator">Навигатор</param>
		/// <param name="elements">Элементы для копирования</param>
		/// <returns>Смещение</returns>
		public static Vector GetOffsetCopyWallElements(MapViewNavigator navigator, MapViewElement[] elements)
		{
			// предпологаемый отступ
			var offset = Math.Min(Math.Max(5 / navigator.Scale, 5), 20);

			// границы всех элементов
			var bounds = navigator.OriginRectangle;
			// Bounds come only from wall elements; other copied elements do not affect the offset.
			var boundsElements = GetBoundsWallElements(elements);

			// вправо
			var offsetX = boundsElements.Right + offset < bounds.Right ? offset :
				boundsElements.Left - offset > bounds.Left ? -offset :
					boundsElements.Left - bounds.Left > bounds.Right - boundsElements.Right ?
						bounds.Left - boundsElements.Left : bounds.Right - boundsElements.Right;

			// вниз
			var offsetY = boundsElements.Bottom + offset < bounds.Bottom ? offset :
				boundsElements.Top - offset > bounds.Top ? -offset :
					boundsElements.Top - bounds.Top > bounds.Bottom - boundsElements.Bottom ?
						bounds.Top - boundsElements.Top : bounds.Bottom - boundsElements.Bottom;

			// Offset is at least 5 and at most 20 plan units: 5/scale, clamped to [5, 20]; e.g.
			// scale 0.5 gives 10.
			return new Vector(offsetX, offsetY);
		}

		#endregion для копирования элементов

		/// <summary>
		/// Пересекаются ли две стены
		/// </summary>
		/// <param name="c11">Левый угол начала стены 1</param>
		/// <param name="c12">Правый угол начала стены 1</param>
		/// <param name="c13">Левый угол конца стены 1</param>
		/// <param name="c14">Правый угол конца стены 1</param>
		/// <param name="bend1">Изгиб стены 1</param>
		/// <param name="center1">Центр изгиба стены 1</param>
		/// <param name="c21">Левый угол начала стены 2</param>
		/// <param name="c22">Правый угол начала стены 2</param>
		/// <param name="c23">Левый угол конца стены 2</param>
		/// <param name="c24">Правый угол конца стены 2</param>
		/// <param name="bend2">Изгиб стены 2</param>
		/// <param name="center2">Центр изгиба стены 2</param>
		/// <returns>Да, если пересекаются</returns>
		public static bool IsIntersectWalls(Point c11, Point c12, Point c13, Point c14, double bend1, Point center1,
			Point c21, Point c22, Point c23, Point c24, double bend2, Point center2)
		{
			// Both walls bent: each side arc of wall 1 is tested against each side arc of wall 2,
			// and a hit only counts when neither end corner of the wall-1 arc lies on the wall-2
			// arc, so touching at joints is not an intersection.
			if (bend1 != 0 && bend2 != 0)
			{
				var r11 = MathShape.LengthLine(c11, center1);
				var r12 = MathShape.LengthLine(c12, center1);
				var r21 = MathShape.LengthLine(c21, center2);
				var r22 = MathShape.LengthLine(c22, center2);
				return (MathShape.IntersectionTwoArcHavePoint(center1, r11, center2, r21, c11, c13, c21, c23, bend1, bend2)
					&& !MathShape.IsContainsArcPoint(c21, c23, bend2, c11)
					&& !MathShape.IsContainsArcPoint(c21, c23, bend2, c13))
					|| (MathShape.IntersectionTwoArcHavePoint(center1, r11, center2, r22, c11, c13, c22, c24, bend1, bend2)
					&& !MathShape.IsContainsArcPoint(c22, c24, bend2, c11)
					&& !MathShape.IsContainsArcPoint(c22, c24, bend2, c13))
					|| (MathShape.IntersectionTwoArcHavePoint(center1, r12, center2, r21, c12, c14, c21, c23, bend1, bend2)
					&& !MathShape.IsContainsArcPoint(c21, c23, bend2, c12)
					&& !MathShape.IsContainsArcPoint(c21, c23, bend2, c14))
					|| (MathShape.IntersectionTwoArcHavePoint(center1, r12, center2, r22, c12, c14, c22, c24, bend1, bend2)
					&& !MathShape.IsContainsArcPoint(c22, c24, bend2, c12)
					&& !MathShape.IsContainsArcPoint(c22, c24, bend2, c14));
			}
			else if (bend1 != 0)
			{
				// Only one wall bent: its two side arcs are tested against the straight wall's
				// rectangle.
				return MathShape.IsIntersectRectangleArc(c21, c22, c23, c24, c11, c13, center1, bend1)
					|| MathShape.IsIntersectRectangleArc(c21, c22, c23, c24, c12, c14, center1, bend1);
			}
			else if (bend2 != 0)
			{
				return MathShape.IsIntersectRectangleArc(c11, c12, c13, c14, c21, c23, center2, bend2)
					|| MathShape.IsIntersectRectangleArc(c11, c12, c13, c14, c22, c24, center2, bend2);
			}
			else
			{
				// Both straight: rectangles that only share a border are not treated as
				// intersecting.
				return MathShape.IsIntersectRectanglesWithoutBorder(c11, c12, c13, c14, c21, c22, c23, c24);
			}
		}

		/// <summary>
		/// Пересекаются ли две стены
		/// </summary>
		/// <param name="begin">Начальная точке стены 1</param>
		/// <param name="end">Конечная точке стены 1</param>
		/// <param name="c11">Левый угол начала стены 1</param>
		/// <param name="c12">Правый угол начала стены 1</param>
		/// <param name="c13">Левый угол конца стены 1</param>
		/// <param name="c14">Правый угол конца стены 1</param>
		/// <param name="bend">Изгиб стены 1</param>
		/// <param name="wall">Стена 2</param>
		/// <returns>Да, если пересекаются</returns>
		public static bool IsIntersectWalls(Point begin, Point end, Point c11, Point c12, Point c13, Point c14, double bend, MapViewWallElement wall)
		{
			// Centres are only computed for bent walls; a default point stands in for straight
			// ones and is ignored by the checks above.
			var center1 = bend == 0 ? new Point() : GetCenterPointWallBend(@begin, end, bend, c11, c12);
			var center2 = wall.Bend == 0 ? new Point() : GetCenterPointWallBend(wall.StartPoint, wall.EndPoint, wall.Bend, wall.StartCorner1, wall.StartCorner2);
			return IsIntersectWalls(c11, c12, c13, c14, bend, center1, wall.StartCorner1, wall.StartCorner2, wall.EndCorner1, wall.EndCorner2, wall.Bend, center2);
		}

		/// <summary>
		/// Проверка возможности перемещения стены на новую точку
		/// </summary>
		/// <param name="checkPoint">Новая начальная/конечная точка</param>
		/// <param name="bend">Изгиб</param>
		/// <param name="bounds">Прямоугольник выделения стены</param>
		/// <param name="joints">Стены, присоединенные к этой точке, с типом присоединения</param>
		/// <param name="selectedWalls">Выбранные стены</param>
		/// <param name="cs">Корпус, в котором можно перемещать</param>
		/// <returns>Да, если можно переносить, иначе нет</returns>
		public static bool CheckCsIncludeBentWall(Point checkPoint, double bend, Rect bounds, Dictionary<MapViewWallElement, JointType> joints, List<MapViewElement> selectedWalls, Rect cs)
		{
			// Straight walls always pass the containment test for themselves; attached walls are
			// still checked.
			return (bend == 0 || cs.Contains(bounds))
				&& CheckCsIncludeBentWallJoints(checkPoint, joints, selectedWalls, cs);
		}

		/// <summary>
		/// Проверка возможности перемещения изогнутой стены на новую точку
		/// </summary>
		/// <param name="begin">Начальная точка</param>
		/// <param name="end">Конечная точка</param>
		/// <param name="bend">Изгиб</param>
		/// <param name="startJoints">Присоединяемые стены к начальной точке</param>
		/// <param name="endJoints">Присоединяемые стены к ковнечной точке</param>
		/// <param name="selectedWalls">Выбранные стены</param>
		/// <param name="cs">Корпус, в котором можно перемещать</param>
		/// <returns>Да, если можно переносить, иначе нет</returns>
		public static bool CheckCsIncludeBentWall(Point begin, Point end, double bend, Dictionary<MapViewWallElement, JointType> startJoints, Dictionary<MapViewWallElement, JointType> endJoints, List<MapViewElement> selectedWalls, Rect cs)
		{
			if (bend == 0 || cs.Contains(GetBoundsBentWallElement(@begin, end, bend)))
			{
				return CheckCsIncludeBentWallJoints(begin, startJoints, selectedWalls, cs)
					&& CheckCsIncludeBentWallJoints(end, endJoints, selectedWalls, cs);
			}

			return false;
		}

		/// <summary>
		/// Проверка возможности перемещения изогнутой стены на новую точку
		/// </summary>
		/// <param name="point">Новая начальная/конечная точка</param>
		/// <param name="walls">Стены, присоединенные к этой точке, с типом присоединения</param>
		/// <param name="selectedWalls">Выбранные стены</param>
		/// <param name="cs">Корпус, в котором можно перемещать</param>
		/// <returns>Да, если можно переносить, иначе нет</returns>
		public static bool CheckCsIncludeBentWallJoints(Point point, Dictionary<MapViewWallElement, JointType> walls, List<MapViewElement> selectedWalls, Rect cs)
		{
			var isCheck = true;
			if (walls != null)
			{
				foreach (var joint in walls)
				{
					// Selected walls move with the selection and straight walls have no bulge, so
					// neither needs a bounds check here.
					if (selectedWalls.Contains(joint.Key) || joint.Key.Bend == 0)
					{
						continue;
					}

					Rect bounds;
					switch (joint.Value)
					{
						// Start joint: the attached wall's start is moved to the point; End joint
						// moves its end; other joint types keep the wall's current endpoints.
						case JointType.Start:
							bounds = GetBoundsBentWallElement(point, joint.Key.EndPoint, joint.Key.Bend);
							break;

						case JointType.End:
							bounds = GetBoundsBentWallElement(joint.Key.StartPoint, point, joint.Key.Bend);
							break;

						default:
							bounds = GetBoundsBentWallElement(joint.Key.StartPoint, joint.Key.EndPoint, joint.Key.Bend);
							break;
					}

					// One attached arc leaving the plan rejects the whole move.
					if (!cs.Contains(bounds))
					{
						isCheck = false;
						break;
					}
				}
			}

			return isCheck;
		}

		/// <summary>
		/// Проверка возможности перемещения прямой стены на новую точку
		/// </summary>
		/// <param name="checkPoint">Новая начальная или конечная точка</param>
		/// <param name="otherPoint">Вторая точка</param>
		/// <param name="joints">Стены, присоединенные к checkPoint, с типом присоединения</param>
		/// <param name="selectedWalls">Выбранные стены</param>
		/// <param name="wallMinLength">Минимальное значения длины стены</param>
		/// <returns>Да, если можно переносить, иначе нет</returns>
		public static bool CheckLengthWall(Point checkPoint, Point otherPoint, Dictionary<MapViewWallElement, JointType> joints, List<MapViewElement> selectedWalls, double wallMinLength)
		{
			// Length is measured as a straight chord even for bent walls.
			return MathShape.LengthLine(checkPoint, otherPoint) >= wallMinLength
				&& CheckLengthWallJoints(checkPoint, joints, selectedWalls, wallMinLength);
		}

		/// <summary>
		/// Проверка возможности перемещения прямой стены на новую точку
		/// </summary>
		/// <param name="startPoint">Новая начальная точка</param>
		/// <param name="endPoint">Новая конечная точка</param>
		/// <param name="startJoints">Стены, присоединенные к начальной точке, с типом присоединения</param>
		/// <param name="endJoints">Стены, присоединенные к конечной точке, с типом присоединения</param>
		/// <param name="selectedWalls">Выбранные стены</param>
		/// <param name="wallMinLength">Минимальное значения длины стены</param>
		/// <returns>Да, если можно переносить, иначе нет</returns>
		public static bool CheckLengthWall(Point startPoint, Point endPoint, Dictionary<MapViewWallElement, JointType> startJoints, Dictionary<MapViewWallElement, JointType> endJoints, List<MapViewElement> selectedWalls, double wallMinLength)
		{
			return MathShape.LengthLine(@startPoint, endPoint) >= wallMinLength
				&& CheckLengthWallJoints(startPoint, startJoints, selectedWalls, wallMinLength)
				&& CheckLengthWallJoints(endPoint, endJoints, selectedWalls, wallMinLength);
		}

		public static bool CheckLengthWallJoints(Point point, Dictionary<MapViewWallElement, JointType> walls, List<MapViewElement> selectedWalls, double wallMinLength)
		{
			var isCheck = true;
			if (walls != null)
			{
				foreach (var joint in walls)
				{
					// Selected walls are skipped because they move together and keep their length.
					if (selectedWalls.Contains(joint.Key))
					{
						continue;
					}

					// Joint types other than Start and End leave isCheck unchanged and are not
					// length-checked.
					switch (joint.Value)
					{
						case JointType.Start:
							isCheck = MathShape.LengthLine(point, joint.Key.EndPoint) >= wallMinLength;
							break;

						case JointType.End:
							isCheck = MathShape.LengthLine(point, joint.Key.StartPoint) >= wallMinLength;
							break;
					}

					if (!isCheck)
					{
						break;
					}
				}
			}

			return isCheck;
		}

		/// <summary>
		/// Проверка на совпадение двух координат с учетом округления
		/// </summary>
		/// <param name="p1">Первая точка</param>
		/// <param name="p2">Вторая точка</param>
		/// <param name="round">Точность округления</param>
		/// <returns>Да, если совпадают, иначе нет</returns>
		public static bool IsEqualPointsRounding(Point p1, Point p2, int round)
		{
			// Coordinates are compared after rounding to the given decimals; e.g. with round 2,
			// 1.004 and 0.996 both become 1.00.
			return Math.Round(p1.X, round) == Math.Round(p2.X, round)
				&& Math.Round(p1.Y, round) == Math.Round(p2.Y, round);
		}

		public static bool IntersectionWallsSidesHavePoint(Point checkPointWall1, Point checkCornerWall1, Point otherCornerWall1,
			Point checkPointWall2, Point checkCornerWall2, Point otherCornerWall2,
			double bendWall1, double bendWall2,
			Point centerBendWall1, Point centerBendWall2,
			double radiusWall1, double radiusWall2)
		{
			if (bendWall1 != 0 && bendWall2 != 0)
			{
				// Both bent: side arcs may meet directly, or either side arc may cross the other
				// wall's end segment from checkCorner to checkPoint.
				return MathShape.IntersectionTwoArcHavePoint(centerBendWall1, radiusWall1, centerBendWall2, radiusWall2, checkCornerWall1, otherCornerWall1, checkCornerWall2, otherCornerWall2, bendWall1, bendWall2)
					|| MathShape.IntersectionLineAndArcHavePoint(centerBendWall1, radiusWall1, checkCornerWall2, checkPointWall2, checkCornerWall1, otherCornerWall1, bendWall1)
					|| MathShape.IntersectionLineAndArcHavePoint(centerBendWall2, radiusWall2, checkCornerWall1, checkPointWall1, checkCornerWall2, otherCornerWall2, bendWall2);
			}

			if (bendWall1 != 0)
			{
				return MathShape.IntersectionLineAndArcHavePoint(centerBendWall1, radiusWall1, checkCornerWall2, otherCornerWall2, checkCornerWall1, otherCornerWall1, bendWall1)
					|| MathShape.IntersectionLineAndArcHavePoint(centerBendWall1, radiusWall1, checkCornerWall2, checkPointWall2, checkCornerWall1, otherCornerWall1, bendWall1);
			}

			if (bendWall2 != 0)
			{
				return MathShape.IntersectionLineAndArcHavePoint(centerBendWall2, radiusWall2, checkCornerWall1, otherCornerWall1, checkCornerWall2, otherCornerWall2, bendWall2)
					|| MathShape.IntersectionLineAndArcHavePoint(centerBendWall2, radiusWall2, checkCornerWall1, checkPointWall1, checkCornerWall2, otherCornerWall2, bendWall2);
			}

			return MathShape.IntersectionTwoLineHavePoint(checkCornerWall1, otherCornerWall1, checkCornerWall2, otherCornerWall2);
		}

		public static bool CheckSidesWallsForDifferentWidths(Point checkPointWall1, Point checkCornerWall1, Point otherCornerWall1,
			Point checkPointWall2, Point checkCornerWall2, Point otherCornerWall2,
			double widthWall1, double widthWall2,
			double bendWall1, double bendWall2,
			Point centerBendWall1, Point centerBendWall2,
			double radiusWall1, double radiusWall2)
		{
			// The wider wall's half-end segment is tested against the narrower wall's side, since
			// only it can reach past that side.
			if (widthWall1 > widthWall2)
			{
				return bendWall2 != 0
					? MathShape.IntersectionLineAndArcHaveLinePoint(centerBendWall2, radiusWall2, checkPointWall1, checkCornerWall1)
					: MathShape.IntersectionTwoLineHaveFirstLinePoint(checkPointWall1, checkCornerWall1, checkCornerWall2, otherCornerWall2);
			}

			return bendWall1 != 0
				? MathShape.IntersectionLineAndArcHaveLinePoint(centerBendWall1, radiusWall1, checkPointWall2, checkCornerWall2)
				: MathShape.IntersectionTwoLineHaveFirstLinePoint(checkPointWall2, checkCornerWall2, checkCornerWall1, otherCornerWall1);
		}

		public static void GetIntersectionCornersWallsForDifferentWidths(out Point newCornerWall1, out Point? newAdditionalCornerWall1, out Point newCornerWall2, out Point? newAdditionalCornerWall2,
			Point checkPointWall1, Point checkCornerWall1, Point otherCornerWall1,
			Point checkPointWall2, Point checkCornerWall2, Point otherCornerWall2,
			double widthWall1, double widthWall2,
			double bendWall1, double bendWall2,
			Point centerBendWall1, Point centerBendWall2,
			double radiusWall1, double radiusWall2)
		{
			if (widthWall1 > widthWall2)
			{
				// The extra corner is where the wider wall's end segment meets the narrower wall's
				// side; it becomes the narrower wall's corner and the wider wall's additional
				// corner.
				var newAdditionalCorner = bendWall2 == 0
					? MathShape.IntersectionTwoLine(checkPointWall1, checkCornerWall1, checkCornerWall2, otherCornerWall2)
					: MathShape.IntersectionLineAndArc(centerBendWall2, radiusWall2, checkPointWall1, checkCornerWall1, true);
				newCornerWall1 = checkCornerWall1;
				newAdditionalCornerWall1 = newAdditionalCorner;
				newCornerWall2 = newAdditionalCorner;
				newAdditionalCornerWall2 = null;
			}
			else
			{
				var newAdditionalCorner = bendWall1 == 0
					? MathShape.IntersectionTwoLine(checkPointWall2, checkCornerWall2, checkCornerWall1, otherCornerWall1)
					: MathShape.IntersectionLineAndArc(centerBendWall1, radiusWall1, checkPointWall2, checkCornerWall2, false);
				newCornerWall2 = checkCornerWall2;
				newAdditionalCornerWall2 = newAdditionalCorner;
				newCornerWall1 = newAdditionalCorner;
				newAdditionalCornerWall1 = null;
			}
		}

		public static bool IsIntersectionWallsSides(Point checkPointWall1, Point checkCornerWall1, Point otherCornerWall1,
			Point checkPointWall2, Point checkCornerWall2, Point otherCornerWall2,
			double bendWall1, double bendWall2,
			Point centerBendWall1, Point centerBendWall2,
			double radiusWall1, double radiusWall2,
			double angle)
		{
			bool isIntersect;
			Point intersection;

			if (bendWall1 != 0 && bendWall2 != 0)
			{
				if (!MathShape.IsIntersectionCircles(centerBendWall1, radiusWall1, centerBendWall2, radiusWall2))
				{
					isIntersect = false;
				}
				else if (angle > Math.PI)
				{
					isIntersect = true;
				}
				else
				{
					intersection = MathShape.IntersectionTwoArc(centerBendWall1, radiusWall1, centerBendWall2, radiusWall2, checkCornerWall1, otherCornerWall1, checkCornerWall2, otherCornerWall2, bendWall1, bendWall2);
					// Valid only if the segment from the other wall's centre point to the crossing
					// does not cut the arc twice.
					isIntersect = !MathShape.IntersectionLineAndArcHaveTwoPoint(centerBendWall1, radiusWall1, checkPointWall2, intersection)
						&& !MathShape.IntersectionLineAndArcHaveTwoPoint(centerBendWall2, radiusWall2, checkPointWall1, intersection);
				}
			}
			else if (bendWall1 != 0)
			{
				isIntersect = MathShape.IsIntersectionLineAndCircle(centerBendWall1, radiusWall1, checkCornerWall2, otherCornerWall2, out intersection)
					&& (angle > Math.PI
						|| !MathShape.IntersectionLineAndArcHaveTwoPoint(centerBendWall1, radiusWall1, checkPointWall2, intersection));
			}
			else if (bendWall2 != 0)
			{
				isIntersect = MathShape.IsIntersectionLineAndCircle(centerBendWall2, radiusWall2, checkCornerWall1, otherCornerWall1, out intersection)
					&& (angle > Math.PI
						|| !MathShape.IntersectionLineAndArcHaveTwoPoint(centerBendWall2, radiusWall2, checkPointWall1, intersection));
			}
			else
			{
				// Two straight sides are always considered to meet, even if parallel.
				isIntersect = true;
			}

			return isIntersect;
		}

		public static void GetIntersectionCornersWallsWithAdditionalPoints(out Point newCornerWall1, out Point? newAdditionalCornerWall1, out Point newCornerWall2, out Point? newAdditionalCornerWall2,
			Point checkCornerWall1, Point checkCornerWall2,
			double widthWall1, double widthWall2)
		{
			// Split point between the two corners in the ratio of the widths; widthWall2 of zero
			// divides by zero.
			var newAdditionalCorner = MathShape.ProportionPoint(checkCornerWall1, checkCornerWall2, widthWall1 / widthWall2);
			newCornerWall1 = checkCornerWall1;
			newAdditionalCornerWall1 = newAdditionalCorner;
			newCornerWall2 = checkCornerWall2;
			newAdditionalCornerWall2 = newAdditionalCorner;
		}

		public static bool GetIntersectionCornersWalls(out Point newCornerWall1, out Point newCornerWall2,
			Point checkPointWall1, Point checkCornerWall1, Point otherCornerWall1,
			Point checkPointWall2, Point checkCornerWall2, Point otherCornerWall2,
			double bendWall1, double bendWall2,
			Point centerBendWall1, Point centerBendWall2,
			double radiusWall1, double radiusWall2,
			double angle)
		{
			var isCorrect = true;
			Point newCorner;

			if (bendWall1 != 0 && bendWall2 != 0)
			{
				newCorner = MathShape.IntersectionTwoArc(centerBendWall1, radiusWall1, centerBendWall2, radiusWall2, checkCornerWall1, otherCornerWall1, checkCornerWall2, otherCornerWall2, bendWall1, bendWall2);
				// r1 mirrors the side radius about the centreline radius, i.e. the opposite side
				// of wall 1.
				var r1 = MathShape.LengthLine(checkPointWall1, centerBendWall1) * 2 - radiusWall1;
				var r2 = MathShape.LengthLine(checkPointWall2, centerBendWall2) * 2 - radiusWall2;
				isCorrect = ((r1 > radiusWall1 || !MathShape.IntersectionLineAndArcHaveTwoPoint(centerBendWall1, r1, checkPointWall2, newCorner))
					&& (r2 > radiusWall2 || !MathShape.IntersectionLineAndArcHaveTwoPoint(centerBendWall2, r2, checkPointWall1, newCorner)));
			}
			else if (bendWall1 != 0)
			{
				// The flag passed to the arc intersection is true only when the joint angle rounds
				// to 0 or 2π.
				newCorner = MathShape.IntersectionLineAndArc(centerBendWall1, radiusWall1, checkCornerWall2, otherCornerWall2, Math.Round(angle, 2) == 0 || Math.Round(angle, 2) == Math.Round(2 * Math.PI, 2));
			}
			else if (bendWall2 != 0)
			{
				newCorner = MathShape.IntersectionLineAndArc(centerBendWall2, radiusWall2, checkCornerWall1, otherCornerWall1, Math.Round(angle, 2) == 0 || Math.Round(angle, 2) == Math.Round(2 * Math.PI, 2));
			}
			else
			{
				newCorner = MathShape.IntersectionTwoLine(checkCornerWall1, otherCornerWall1, checkCornerWall2, otherCornerWall2);
			}

			if (isCorrect)
			{
				newCornerWall1 = newCorner;
				newCornerWall2 = newCorner;
			}
			else
			{
				// On failure both corners are default points; callers must check the return value
				// before using them.
				newCornerWall1 = new Point();
				newCornerWall2 = new Point();
			}

			return isCorrect;
		}
	}
}
