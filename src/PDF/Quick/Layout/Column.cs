using System;

namespace PDF.Quick.Layout
{
    /// <summary>
    /// Класс, описывающий структуру столбца таблицы.
    /// </summary>
    /// <typeparam name="T">Тип объектов, таблица которых строится.</typeparam>
    internal class Column<T>
    {
        /// <summary>
        /// Заголовок столбца.
        /// </summary>
        public string Caption { get; }

        /// <summary>
        /// Ширина столбца в пунктах.
        /// </summary>
        public float Width { get; }

        /// <summary>
        /// Делегат получения данных из объекта для строки.
        /// </summary>
        public Func<T, string> DataSelector { get; }

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="caption">Заголовок столбца.</param>
        /// <param name="width">Ширина столбца в пунктах.</param>
        /// <param name="data">Способ выборки данных для конкретной строки.</param>
        public Column(string caption, float width, Func<T, string> data)
        {
            // A null caption would fail later when the header cell builds its paragraph, so it is
            // rejected here.
            if (caption == null)
            {
                throw new ArgumentNullException(nameof(caption), Errors.ARGUMENT_IS_NULL);
            }

            // Zero or negative widths are rejected because the width is used as a relative share
            // in the table's width array.
            if (width <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(width), Errors.ARGUMENT_IS_OUT_OF_RANGE);
            }

            // Every row calls this selector, so it must exist before any table is built.
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data), Errors.ARGUMENT_IS_NULL);
            }

            Caption = caption;
            Width = width;
            DataSelector = data;
        }
    }
}
