using System.Collections.Generic;
using System.Windows.Forms;

namespace Obsalin
{
    /// <summary>A grid with a column for each property of <typeparamref name="T"/>, showing <see cref="Datas"/>.</summary>
    public class GridView<T> : UserControl
    {
        private readonly BindingSource Source = new BindingSource { DataSource = new List<T>() };
        protected readonly DataGridView Grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AutoGenerateColumns = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        };

        public GridView()
        {
            foreach (var Property in typeof(T).GetProperties())
                Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = Property.Name, DataPropertyName = Property.Name, HeaderText = Property.Name });
            Grid.DataSource = Source;
            Controls.Add(Grid);
        }

        /// <summary>The rows themselves: the list that is set is shown, not a copy.</summary>
        public List<T> Datas
        {
            get => (List<T>)Source.DataSource;
            set => Source.DataSource = value;
        }

        public void AddData(T Data)
        {
            Datas.Add(Data);
            Source.ResetBindings(false);
        }

        /// <summary>Nothing runs in the background here: the rows are shown as they are added.</summary>
        public void Stop()
        {
        }

        /// <summary>Heads each column with the text of the same name, where there is one.</summary>
        public void Translate()
        {
            foreach (DataGridViewColumn Column in Grid.Columns)
                Column.HeaderText = typeof(TranslationText).GetProperty(Column.Name)?.GetValue(TranslationText.Current) as string ?? Column.Name;
        }
    }
}
