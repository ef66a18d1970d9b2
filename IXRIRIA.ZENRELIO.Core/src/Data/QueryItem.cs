/*
 * Holds the details and stage timings of one query run, raising change notifications so a bound
 * view can refresh. Each end-time setter also notifies the millisecond durations that are computed
 * from it. The stamps are meant to follow the order start, query end, receive end, write end, and
 * each duration reads zero until its end stamp leaves the default value.
 */
namespace IXRIRIA.ZENRELIO.Core.Data
{
	using System;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	
    [ComVisible(true)]
	public class QueryItem : INotifyPropertyChanged
	{
		string _datasetName;
		string _sqlText;
		string _connectionCode;
		string _status;
		long _recordCount;

        public long DataSize { get; set; }

        public long ReceiveBytes { get; set; }
		/// <summary>
		/// Used only by the QueryStartTime setter to build the text copy of the start time.
		/// </summary>
		IFormatProvider _formatInfo;

		string _strQueryStartTime;
		DateTime _queryStartTime;
		DateTime _queryEndTime;
		DateTime _receiveEndTime;
		DateTime _writeEndTime;

		public QueryItem(IFormatProvider provider)
		{
			_formatInfo = provider;
		}

		public string DatasetName
		{
			get
			{
				return _datasetName;
			}

			set
			{
				_datasetName = value;
				RaisePropertyChanged("DatasetName");
			}
		}

		public string ConnectionCode
		{
			get
			{
				return _connectionCode;
			}

			set
			{
				_connectionCode = value;
				RaisePropertyChanged("ConnectionCode");
			}
		}

		public string SQLText
		{
			get
			{
				return _sqlText;
			}

			set
			{
				_sqlText = value;
				RaisePropertyChanged("SQLText");
			}
		}

		public string Status
		{
			get
			{
				return _status;
			}

			set
			{
				_status = value;
				RaisePropertyChanged("Status");
			}
		}

		public DateTime QueryStartTime
		{
			get
			{
				return _queryStartTime;
			}

			set
			{
				_queryStartTime = value;
				// Keeps StrQueryStartTime in step with the date, while setting StrQueryStartTime
				// directly leaves QueryStartTime unchanged.
				_strQueryStartTime = _queryStartTime.ToString(_formatInfo);
				RaisePropertyChanged("QueryStartTime");
				RaisePropertyChanged("StrQueryStartTime");
			}
		}

		public string StrQueryStartTime
		{
			get
			{
				return _strQueryStartTime;
			}

			set
			{
				_strQueryStartTime = value;
				RaisePropertyChanged("StrQueryStartTime");
			}
		}

		public DateTime QueryEndTime
		{
			get
			{
				return _queryEndTime;
			}

			set 
			{ 
				_queryEndTime = value; 
				RaisePropertyChanged("QueryEndTime");
				// QueryTime is computed from this value, so its bindings are notified as well.
				RaisePropertyChanged("QueryTime");
			}
		}

		public DateTime ReceiveEndTime
		{
			get
			{
				return _receiveEndTime;
			}

			set
			{
				_receiveEndTime = value;
				RaisePropertyChanged("ReceiveEndTime");
				RaisePropertyChanged("DownloadTime");
			}
		}

		public DateTime WriteEndTime
		{
			get
			{
				return _writeEndTime;
			}

			set
			{
				_writeEndTime = value;
				RaisePropertyChanged("WriteEndTime");
				RaisePropertyChanged("WriteTime");
				// WriteEndTime is the end point of both WriteTime and ElapsedTime, so both are
				// notified.
				RaisePropertyChanged("ElapsedTime");
			}
		}

		public long RecordCount
		{
			get
			{
				return _recordCount;
			}

			set
			{
				_recordCount = value;
				RaisePropertyChanged("RecordCount");
			}
		}

		public int WriteTime
		{
			get
			{
				// DateTime.MinValue is the field default and means the stage has not finished; for
				// example, a receive end of 10:00:01.200 and a write end of 10:00:01.950 give 750.
				if (WriteEndTime == DateTime.MinValue)
					return 0;
				else
					return (int)(WriteEndTime - ReceiveEndTime).TotalMilliseconds;
			}
		}

		public int QueryTime
		{
			get
			{
				if (QueryEndTime == DateTime.MinValue)
					return 0;
				else
					return (int)(QueryEndTime - QueryStartTime).TotalMilliseconds;
			}
		}

		/// <summary>
		/// Measures from the end of the query to the end of receiving.
		/// </summary>
		public int DownloadTime
		{
			get
			{
				if (ReceiveEndTime == DateTime.MinValue)
					return 0;
				else
					return (int)(ReceiveEndTime - QueryEndTime).TotalMilliseconds;
			}
		}

		/// <summary>
		/// Spans the whole run, from query start to write end.
		/// </summary>
		public int ElapsedTime
		{
			get
			{
				if (WriteEndTime == DateTime.MinValue)
					return 0;
				else
					return (int)(WriteEndTime - QueryStartTime).TotalMilliseconds;
			}
		}

		public int ErrorCode { get; set; }

		/// <summary>The rows the query returned.</summary>
		public System.Data.DataSet DatasetResult { get; set; }

		public string ErrorMessage { get; set; }

		public bool IsCanceled { get; set; }

		public void RaisePropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// Exceptions thrown by handlers are swallowed, so a failing subscriber cannot make a
			// property setter throw.
			try
			{
				if (PropertyChanged != null)
					PropertyChanged(this, e);
			}
			catch { }
		}
    }
}
