using System;
using System.Collections.Generic;

namespace PDF.Advanced
{
    /// <summary>
    /// Снимок.
    /// </summary>
    public class Snapshot
    {
        /// <summary>
        /// Список визуализаций.
        /// </summary>
        private List<Visualization> SnapshotVisualizations = new List<Visualization>();

        /// <summary>
        /// Добавляет визуализацию в снимок.
        /// </summary>
        /// <param name="visualization">Визуализация для добавления в снимок.</param>
        public void Add(Visualization visualization)
        {
            if (visualization == null)
            {
                throw new ArgumentNullException(nameof(visualization), Errors.ARGUMENT_IS_NULL);
            }

            // A visualization can belong to only one snapshot.
            if (visualization.ParentSnapshot != null)
            {
                throw new ArgumentException(Errors.DESCRIPTIOR_IS_ALREADY_ADDED, nameof(visualization));
            }

            SnapshotVisualizations.Add(visualization);
            visualization.ParentSnapshot = this;
            // The mark is the visualization's 1-based position within this snapshot.
            visualization.Mark = SnapshotVisualizations.Count.ToString();
        }

        #region AdvancedProperties

        /// <summary>
        /// Зона-родитель. Может быть равной null, если снимок еще не добавлен в зону.
        /// </summary>
        internal Zone ParentZone { get; set; }

        /// <summary>
        /// Идентификатор снимка в рамках зоны.
        /// </summary>
        internal string Mark
        {
            get
            {
                return _Mark;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _Mark = value;
            }
        }

        /// <summary>
        /// Идентификатор снимка в рамках зоны.
        /// </summary>
        private string _Mark = "0";

        /// <summary>
        /// Имя снимка.
        /// </summary>
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _Name = value;
            }
        }

        /// <summary>
        /// Имя снимка.
        /// </summary>
        private string _Name = "SNAPSHOT_NAME";

        /// <summary>
        /// Описание снимка.
        /// </summary>
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _Description = value;
            }
        }

        /// <summary>
        /// Описание снимка.
        /// </summary>
        private string _Description = "SNAPSHOT_DESCRIPTION";

        /// <summary>
        /// Начальный момент времени для снимка.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                // Setting a start after the end drags the end along, so the end is never earlier
                // than the start.
                _StartTime = value;
                if (this._EndTime < _StartTime)
                {
                    this._EndTime = _StartTime;
                }
            }
        }

        /// <summary>
        /// Начальный момент времени для снимка.
        /// </summary>
        private DateTime _StartTime = DateTime.MinValue;

        /// <summary>
        /// Конечный момент времени для снимка.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                return _EndTime;
            }
            set
            {
                // Setting an end before the start pulls the start back, so the order always holds;
                // the last setter wins.
                this._EndTime = value;
                if (_EndTime < _StartTime)
                {
                    this._StartTime = _EndTime;
                }
            }
        }

        /// <summary>
        /// Конечный момент времени для снимка.
        /// </summary>
        private DateTime _EndTime = DateTime.MaxValue;

        /// <summary>
        /// Количество точек для области покрытия.
        /// </summary>
        public int PointCount
        {
            get
            {
                return _PointCount;
            }
            set
            {
                // At least three points are required; for example, 2 throws and 3 is accepted.
                if (value < 3)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), Errors.ARGUMENT_IS_OUT_OF_RANGE);
                }

                _PointCount = value;
            }
        }

        /// <summary>
        /// Количество точек для области покрытия.
        /// </summary>
        private int _PointCount = 3;

        /// <summary>
        /// Полная продолжительность исследования.
        /// </summary>
        internal TimeSpan TotalTime
        {
            get
            {
                // The setters keep the start no later than the end, so this span is never
                // negative.
                return EndTime - StartTime;
            }
        }

        /// <summary>
        /// Список визуализаций.
        /// </summary>
        public IReadOnlyList<Visualization> Visualizations 
        {
            get
            {
                return SnapshotVisualizations;
            }
        }

        #endregion
    }
}
