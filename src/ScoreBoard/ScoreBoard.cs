using ScoreRecord = Menu_implementation______.Menu_implementation______.ScoreRecord;

namespace ScoreBoard
{
    [ScoreBoardAttribute]
    public class ScoreBoard
    {
        public static void DoNothingThree()
        {
        }

        /// <summary>
        /// Appends the new score, then rebuilds the table in descending order into newScores.dat,
        /// keeps the first 10 records and renames it to Scores.dat.
        /// </summary>
        public static void addnew(string Nickname, int Score)
        {
            PABCSystem.TypedFile f = default(PABCSystem.TypedFile);
            // Records use a 10-character nickname, matching the clip to 10 below.
            PABCSystem.PABCSystem.TypedFileInit(ref f, typeof(ScoreRecord), 11, new int[] { 10 });
            PABCSystem.TypedFile nf = default(PABCSystem.TypedFile);
            PABCSystem.PABCSystem.TypedFileInit(ref nf, typeof(ScoreRecord), 11, new int[] { 10 });
            int bestPos;
            long maxp;
            ScoreRecord none = default(ScoreRecord);
            none.Init();
            ScoreRecord r = default(ScoreRecord);
            r.Init();
            ScoreRecord best = default(ScoreRecord);
            best.Init();
            string resnick = "";
            // Longer names are cut to 10 characters so they fit the record.
            Nickname = PABCSystem.PABCSystem.ClipShortString(Nickname, 10);
            PABCSystem.PABCSystem.Assign(f, "Scores.dat");
            PABCSystem.PABCSystem.Assign(nf, "newScores.dat");
            // Reset expects Scores.dat to exist already; it is opened before newScores.dat is
            // made, so a failing Reset leaves no new file open.
            PABCSystem.PABCSystem.Reset(f);
            PABCSystem.PABCSystem.Rewrite(nf);
            r.Nick = PABCSystem.PABCSystem.ClipShortString(Nickname, 10);
            r.Score = Score;
            PABCSystem.PABCSystem.Seek(f, PABCSystem.PABCSystem.FileSize(f));
            PABCSystem.PABCSystem.Write(f, new object[] { r });//мы записали новые очки в таблицу, но они записаны в конец таблицы
            // -1 marks a slot already taken out, so it never passes the >= test against a real
            // score of 0 or more.
            none.Score = -1;
            long last = PABCSystem.PABCSystem.FileSize(f) - 1;
            // One pass per record: each pass takes out the largest remaining score, so nf ends up
            // sorted from highest to lowest.
            for (int q = 0; q <= last; q++)
            {
                //далее найдём максимальный элемент таблицы, заменим его пустой записью, а удалённый элемент запишем
                //в новый файл. Повторим такое действие для каждой записи
                bestPos = -1;
                best.Score = 0;//initializing
                maxp = PABCSystem.PABCSystem.FileSize(f) - 1;
                for (int pos = 0; pos <= maxp; pos++)
                {
                    PABCSystem.PABCSystem.Seek(f, pos);
                    r.CopyFrom((ScoreRecord)PABCSystem.PABCSystem.TypedFileRead(f));
                    // With >=, among equal scores the last one in the file is chosen; if every
                    // slot holds -1, bestPos stays -1.
                    if (r.Score >= best.Score)
                    {
                        best.Score = r.Score;
                        resnick = PABCSystem.PABCSystem.ClipShortString(r.Nick, 10);
                        bestPos = pos;//сохранили позицию
                    }
                }
                PABCSystem.PABCSystem.Seek(f, bestPos);//а теперь поставим на эту позицию пустую запись
                PABCSystem.PABCSystem.Write(f, new object[] { none });
                best.Nick = PABCSystem.PABCSystem.ClipShortString(resnick, 10);
                PABCSystem.PABCSystem.Write(nf, new object[] { best });
            }
            // Keeps only the top 10 records.
            PABCSystem.PABCSystem.Seek(nf, 10);
            PABCSystem.PABCSystem.Truncate(nf);
            PABCSystem.PABCSystem.Close(f);
            // The old file is deleted before the rename, because the rename target must not
            // already exist.
            PABCSystem.PABCSystem.Erase(f);
            PABCSystem.PABCSystem.Close(nf);

            PABCSystem.PABCSystem.Rename(nf, "Scores.dat");
        }
    }

    public class ScoreBoardAttribute : System.Attribute
    {
    }
}
