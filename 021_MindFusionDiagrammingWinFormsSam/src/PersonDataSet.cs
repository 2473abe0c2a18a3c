using System;
using System.Data;

namespace MindFusion.Diagramming.WinForms.Samples.VB.Genealogy
{
	/// <summary>Typed data set of the Person table.</summary>
	public class PersonDataSet : DataSet
	{
		public PersonDataSet()
		{
			DataSetName = "PersonDataSet";
			Person = new PersonDataTable();
			Tables.Add(Person);
		}

		public PersonDataTable Person { get; }

		public class PersonDataTable : DataTable
		{
			public PersonDataTable()
			{
				TableName = "Person";
				IDColumn = Columns.Add("ID", typeof(int));
				NameColumn = Columns.Add("Name", typeof(string));
				BirthDateColumn = Columns.Add("BirthDate", typeof(DateTime));
				PhotoColumn = Columns.Add("Photo", typeof(byte[]));
				Parent1Column = Columns.Add("Parent1", typeof(int));
				Parent2Column = Columns.Add("Parent2", typeof(int));
				MaleColumn = Columns.Add("Male", typeof(bool));
				// new rows get temporary negative ids until the database gives theirs
				IDColumn.AutoIncrement = true;
				// With seed and step both -1, rows added here get -1, -2, -3 and so on.
				IDColumn.AutoIncrementSeed = -1;
				IDColumn.AutoIncrementStep = -1;
				IDColumn.AllowDBNull = false;
				// Rows.Find in FindByID searches this key, and the key rejects a second row with
				// the same ID.
				PrimaryKey = new[] { IDColumn };
			}

			public DataColumn IDColumn { get; }
			public DataColumn NameColumn { get; }
			public DataColumn BirthDateColumn { get; }
			public DataColumn PhotoColumn { get; }
			public DataColumn Parent1Column { get; }
			public DataColumn Parent2Column { get; }
			public DataColumn MaleColumn { get; }

			public PersonRow this[int index] => (PersonRow)Rows[index];

			public PersonRow AddPersonRow(DateTime birthDate, bool male, string name, int parent1, int parent2, byte[] photo)
			{
				var row = (PersonRow)NewRow();
				row.BirthDate = birthDate;
				row.Male = male;
				row.Name = name;
				row.Parent1 = parent1;
				row.Parent2 = parent2;
				// A null photo leaves the column DBNull, which IsPhotoNull reports.
				if (photo != null)
					row.Photo = photo;
				Rows.Add(row);
				return row;
			}

			/// <summary>
			/// Gives null when no row has this ID.
			/// </summary>
			public PersonRow FindByID(int id) => (PersonRow)Rows.Find(id);

			/// <summary>
			/// Clone and Copy create tables through this, so copies stay PersonDataTable.
			/// </summary>
			protected override DataTable CreateInstance() => new PersonDataTable();
			protected override Type GetRowType() => typeof(PersonRow);
			/// <summary>
			/// Makes NewRow build a PersonRow, which the casts in the indexer and in AddPersonRow
			/// rely on.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PersonRow(builder);
		}

		public class PersonRow : DataRow
		{
			private readonly PersonDataTable table;

			internal PersonRow(DataRowBuilder builder) : base(builder)
			{
				table = (PersonDataTable)Table;
			}

			public int ID { get => (int)this[table.IDColumn]; set => this[table.IDColumn] = value; }
			public string Name { get => (string)this[table.NameColumn]; set => this[table.NameColumn] = value; }
			public DateTime BirthDate { get => (DateTime)this[table.BirthDateColumn]; set => this[table.BirthDateColumn] = value; }
			public bool Male { get => (bool)this[table.MaleColumn]; set => this[table.MaleColumn] = value; }
			public int Parent1 { get => (int)this[table.Parent1Column]; set => this[table.Parent1Column] = value; }
			public int Parent2 { get => (int)this[table.Parent2Column]; set => this[table.Parent2Column] = value; }
			/// <summary>
			/// Each getter throws InvalidCastException on a DBNull value, so check IsPhotoNull
			/// before reading Photo.
			/// </summary>
			public byte[] Photo { get => (byte[])this[table.PhotoColumn]; set => this[table.PhotoColumn] = value; }

			public bool IsPhotoNull() => IsNull(table.PhotoColumn);
			public void SetPhotoNull() => this[table.PhotoColumn] = DBNull.Value;
		}
	}
}
