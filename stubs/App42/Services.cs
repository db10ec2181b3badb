// Stand-in for the App42 SDK's user, storage and scoreboard services and their response types,
// working on the in-memory back end of App42.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace com.shephertz.app42.paas.sdk.csharp.user
{
    public class User
    {
        public string userName, email, sessionId;
        public string GetUserName() => userName;
        public string GetEmail() => email;
        public string GetSessionId() => sessionId;
    }

    /// <summary>
    /// No call goes over the network here: every request works on the one in-memory back end, so
    /// users made through one service are seen by every other service in the same run.
    /// </summary>
    public class UserService
    {
        public string sessionId;
        private Dictionary<string, string> metaHeaders = new Dictionary<string, string>();

        public void SetOtherMetaHeaders(Dictionary<string, string> headers) => metaHeaders = new Dictionary<string, string>(headers);

        private static App42Backend.UserRecord ByEmail(string email) =>
            App42Backend.users.Values.FirstOrDefault(u => string.Equals(u.email, email, StringComparison.OrdinalIgnoreCase));

        public void CreateUser(string uName, string pwd, string emailAddress, App42CallBack callBack)
        {
            if (!App42Backend.EmailIsValid(emailAddress))
                throw App42Backend.Error(400, 1400, "Email Address is Not Valid");
            App42Backend.Answer(callBack, () =>
            {
                if (App42Backend.users.ContainsKey(uName)) throw App42Backend.Error(400, 2001, "The request parameters are invalid. Username '" + uName + "' already exists.");
                if (ByEmail(emailAddress) != null) throw App42Backend.Error(400, 2005, "The request parameters are invalid. User with emailId '" + emailAddress + "' already exists.");
                App42Backend.users[uName] = new App42Backend.UserRecord { name = uName, password = pwd, email = emailAddress };
                return new User { userName = uName, email = emailAddress };
            });
        }

        public void Authenticate(string uName, string pwd, App42CallBack callBack)
        {
            bool byEmail = metaHeaders.TryGetValue("emailAuth", out string v) && v == "true";
            App42Backend.Answer(callBack, () =>
            {
                App42Backend.UserRecord u = byEmail ? ByEmail(uName) : App42Backend.users.GetValueOrDefault(uName);
                if (u == null) throw App42Backend.Error(404, 2000, "User by the name '" + uName + "' does not exist.");
                if (u.password != pwd) throw App42Backend.Error(404, 2002, "UserName/Password did not match. Authentication Failed.");
                sessionId = Guid.NewGuid().ToString();
                return new User { userName = u.name, email = u.email, sessionId = sessionId };
            });
        }

        public void ChangeUserPassword(string uName, string oldPwd, string newPwd, App42CallBack callBack)
        {
            App42Backend.Answer(callBack, () =>
            {
                App42Backend.UserRecord u = App42Backend.users.GetValueOrDefault(uName);
                if (u == null) throw App42Backend.Error(404, 2000, "User by the name '" + uName + "' does not exist.");
                if (u.password != oldPwd) throw App42Backend.Error(404, 2002, "Old Password is not matching.");
                u.password = newPwd;
                return new User { userName = u.name, email = u.email };
            });
        }

        public void Logout(string session, App42CallBack callBack) =>
            App42Backend.Answer(callBack, () => new User { sessionId = session });

        public void GetUserByEmailId(string emailId, App42CallBack callBack)
        {
            App42Backend.Answer(callBack, () =>
            {
                App42Backend.UserRecord u = ByEmail(emailId);
                if (u == null) throw App42Backend.Error(404, 2000, "User with the emailId '" + emailId + "' does not exist.");
                return new User { userName = u.name, email = u.email };
            });
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
    public class Storage
    {
        public class JSONDocument
        {
            internal string docId, jsonDoc;
            public string GetDocId() => docId;
            public string GetJsonDoc() => jsonDoc;
        }
        internal readonly List<JSONDocument> docs = new List<JSONDocument>();
        public IList<JSONDocument> GetJsonDocList() => docs;
    }

    public class StorageService
    {
        private static List<App42Backend.DocRecord> Collection(string db, string coll)
        {
            string key = db + "/" + coll;
            if (!App42Backend.collections.TryGetValue(key, out List<App42Backend.DocRecord> list))
                App42Backend.collections[key] = list = new List<App42Backend.DocRecord>();
            return list;
        }

        private static bool Matches(string json, string key, string value)
        {
            using (JsonDocument d = JsonDocument.Parse(json))
            {
                if (!d.RootElement.TryGetProperty(key, out JsonElement e)) return false;
                string s = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
                return s == value;
            }
        }

        private static Storage Answer(IEnumerable<App42Backend.DocRecord> found)
        {
            Storage s = new Storage();
            foreach (App42Backend.DocRecord d in found) s.docs.Add(new Storage.JSONDocument { docId = d.id, jsonDoc = d.json });
            if (s.docs.Count == 0) throw App42Backend.Error(404, 2601, "No document found.");
            return s;
        }

        private static string Checked(string json)
        {
            try { return App42Backend.Reserialize(json); }
            catch (JsonException) { throw App42Backend.Error(400, 1400, "Passed Json string is not valid."); }
        }

        public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack callBack) =>
            App42Backend.Answer(callBack, () =>
            {
                App42Backend.DocRecord d = new App42Backend.DocRecord { id = App42Backend.NewId(), json = Checked(json) };
                Collection(dbName, collectionName).Add(d);
                return Answer(new[] { d });
            });

        public void FindDocumentByKeyValue(string dbName, string collectionName, string key, string value, App42CallBack callBack) =>
            App42Backend.Answer(callBack, () => Answer(Collection(dbName, collectionName).Where(d => Matches(d.json, key, value)).ToList()));

        public void UpdateDocumentByKeyValue(string dbName, string collectionName, string key, string value, string json, App42CallBack callBack) =>
            App42Backend.Answer(callBack, () =>
            {
                List<App42Backend.DocRecord> found = Collection(dbName, collectionName).Where(d => Matches(d.json, key, value)).ToList();
                string stored = Checked(json);
                foreach (App42Backend.DocRecord d in found) d.json = stored;
                return Answer(found);
            });

        public void UpdateDocumentByDocId(string dbName, string collectionName, string docId, string json, App42CallBack callBack) =>
            App42Backend.Answer(callBack, () =>
            {
                List<App42Backend.DocRecord> found = Collection(dbName, collectionName).Where(d => d.id == docId).ToList();
                string stored = Checked(json);
                foreach (App42Backend.DocRecord d in found) d.json = stored;
                return Answer(found);
            });
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.game
{
    public class Game
    {
        public class Score
        {
            internal string userName, rank, scoreId;
            internal double value;
            public string GetUserName() => userName;
            public string GetRank() => rank;
            public double GetValue() => value;
            public string GetScoreId() => scoreId;
        }
        internal string name;
        internal readonly List<Score> scoreList = new List<Score>();
        public string GetName() => name;
        public IList<Score> GetScoreList() => scoreList;
    }

    /// <summary>
    /// Scores live only in memory for this run and are gone when it ends, whereas the SDK's service
    /// saves them on the App42 servers.
    /// </summary>
    public class ScoreBoardService
    {
        public void SaveUserScore(string gameName, string userName, double gameScore, App42CallBack callBack) =>
            App42Backend.Answer(callBack, () =>
            {
                App42Backend.ScoreRecord s = new App42Backend.ScoreRecord { id = App42Backend.NewId(), game = gameName, user = userName, value = gameScore };
                App42Backend.scores.Add(s);
                Game g = new Game { name = gameName };
                g.scoreList.Add(new Game.Score { userName = userName, value = gameScore, scoreId = s.id });
                return g;
            });

        // The user's best score in the game, its id, and its rank among every user's best (1 = best).
        public void GetUserRanking(string gameName, string userName, App42CallBack callBack) =>
            App42Backend.Answer(callBack, () =>
            {
                List<App42Backend.ScoreRecord> inGame = App42Backend.scores.Where(s => s.game == gameName).ToList();
                App42Backend.ScoreRecord mine = inGame.Where(s => s.user == userName).OrderByDescending(s => s.value).FirstOrDefault();
                if (mine == null) throw App42Backend.Error(404, 3002, "Scores for the user '" + userName + "' do not exist.");
                int better = inGame.GroupBy(s => s.user).Count(grp => grp.Max(s => s.value) > mine.value);
                Game g = new Game { name = gameName };
                g.scoreList.Add(new Game.Score { userName = userName, value = mine.value, scoreId = mine.id, rank = (better + 1).ToString() });
                return g;
            });
    }
}
