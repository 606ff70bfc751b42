using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using BRIREVAN.Products;
using BRIREVAN.Events;
using BRIREVAN.Boards;
using BRIREVAN.Extensions;

namespace BRIREVAN.Recorders
{
	/// <summary>
	/// Record player is a command player that plays a recording of a solution to a level.
	/// <see cref="Record"/> <see cref="IJsonSerializable"/>
	/// </summary>
	public class RecordPlayer : IDisposable, IResetable
	{

		public RecordPlayer()
		{
			Moves = new List<Record>();
			Reset ();
		}

		~RecordPlayer()
		{
			Dispose ();
		}


		public void Dispose()
		{
		}

		public void Reset()
		{
			Moves.Clear ();
			Record = null;
			// Sets the field directly, because SetTurn would call Moves.First() on the now empty
			// list and throw.
			turn = 0;
		}

		public void Play()
		{
			// Indexes Moves by position, not by each record's Turn value. Turn still advances past
			// the end, so later calls only log.
			if (Turn < Moves.Count) 
			{
				Record = Moves[Turn];
				EventManager.Instance.Raise (new BoardMoveCommandEvent() { Handled = false, From = Record.From, To = Record.To });
			}
			else
			{
				Log.Debug (String.Format ("RecordPlayer.Play() stops after {0} turns", Turn));
			}
			turn++;
		}

		public bool Load(string name)
		{
			var key = SettingsKey.Recordings.ToString() + name;
			var path = Settings.FilenameFromKey(key, ".txt");
			if (!File.Exists (path)) 
				return (false);
			Reset ();
			try {
				using (var sr = new StreamReader (path, System.Text.Encoding.Default)) {
					// One Record per line. Each line is added whether or not Deserialize succeeds.
					for (string json; (json = sr.ReadLine()) != null; ) {
						var record = new Record ();
						record.Deserialize (json);
						Moves.Add (record);
					};
					sr.Close ();
					// Logs the last record's Turn, not Moves.Count.
					var countMoves = Moves.Count > 0 ? Moves.Last ().Turn : 0;
					Log.Debug (String.Format ("RecordPlayer.Load() loaded {2} recordings for level {1} path {0}", path, name, countMoves));
					Turn = 0;
					return (true);
				}
			}
			catch (System.Exception ex) {Log.Error(String.Format("RecordPlayer.Load() failed: {0}", ex.Message));}
			return (false);
		}

		/// <summary>
		/// Loads the recording from Resource.
		/// This method is included in the event a HTML5 version (or any platform unable to read from local files) is produced.
		/// </summary>
		/// <returns><c>true</c>, if recording from resource was loaded, <c>false</c> otherwise.</returns>
		/// <param name="filename">Filename.</param>
		public bool LoadFromResource(string filename)
		{
			var filepath =  String.Format("{0}/Recordings/{1}", Product.ProductCode.ToString(), filename);
			var textAsset = (TextAsset) Resources.Load(filepath, typeof(TextAsset));


			if (textAsset != null) 
			{
				Reset ();
				try {
					// Lines of two characters or fewer, such as blank lines, are skipped here but
					// not in Load.
					string[] lines = textAsset.text.Split("\n"[0]);
					foreach (string json in lines)
					{
						if (json != null && json.Length > 2) 
						{
							var record = new Record ();
							record.Deserialize (json);
							Moves.Add (record);
						}
					};

					var countMoves = Moves.Count > 0 ? Moves.Last ().Turn : 0;
					Log.Debug (String.Format ("RecordPlayer.Load() replays {2} recordings for level {1} path {0}", filepath, filename, countMoves));
					Turn = 0;
					return (true);
				}
				catch (System.Exception ex) {Log.Error(String.Format("RecordPlayer.Load() failed: {0}", ex.Message));}
			}
			return (false);
		}

		/// <summary>
		/// The recorded commands.
		/// </summary>
		public List<Record> Moves {get;set;}

		/// <summary>
		/// The current turn in <see cref="Moves"/> to play. 
		/// </summary>
		int turn = 0;
		public int Turn
		{ 
			get
			{
				return (GetTurn ());
			}
			set
			{
				SetTurn (value);
			}
		}

		/// <summary>
		/// The current record to play.
		/// </summary>
		public Record Record {get;protected set;}

		protected int GetTurn()
		{
			return turn;
		}

		/// <summary>
		/// Looks up the record by its Turn and falls back to the first record when none matches. It
		/// pushes that record's snapshot to the GameManager, then increments turn. For example,
		/// with records for turns 1, 2 and 3, setting 0 falls back to turn 1 and leaves turn at 2,
		/// so the next Play plays Moves[2]. Throws if Moves is empty.
		/// </summary>
		protected virtual void SetTurn(int value)
		{
			turn = value;
			Record = Moves.Find (m => m.Turn == turn);
			if (Record == null)
			{
				Record = Moves.First ();
				turn = Record.Turn;
			}
			Log.Debug (String.Format ("RecordPlayer.SetTurn() turn {0}", turn));
			Singleton<GameManager>.Instance.Snapshot = Record.Snapshot;
			turn++;
		}
	}
}
