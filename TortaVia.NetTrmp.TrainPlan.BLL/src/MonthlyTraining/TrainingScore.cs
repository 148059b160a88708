/*
 * Provides static create, read, update, delete and search operations for training score records,
 * forwarded to one shared data access object. GetModel runs Search on ScoreId, and optionally
 * EvaluationId, and returns the first row or null. GetModelByCache stores non-null results in the
 * in-process cache under a key built from ScoreId.
 */
using System;
using System.Collections.Generic;
using TortaVia.Cache;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining;
using TortaVia.NetTrmp.Common.Model;
namespace TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining
{  
	public static class TrainingScore
	{  
		/// <summary>
		/// The data access object is built once, when the class is first used, and every method
		/// uses that single instance.
		/// </summary>
		private static readonly ITrainingScore dal=DataAccess.CreatDalInstace<ITrainingScore>();
 		//是否存在 TrainingScore
		public static bool Exists(string customerToken,Guid ScoreId,Guid? EvaluationId = null)
		{
			return dal.Exists(customerToken,ScoreId,EvaluationId );
		}
        //添加 TrainingScore
		public static bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScore model)
		{
		   return dal.Add(customerToken,model);
		}
		//更新 TrainingScore
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScore model)
		{
			return dal.Update(customerToken,model);
		}

        //s删除 TrainingScore
        public static  bool Delete(string customerToken,Guid ScoreId,Guid? EvaluationId = null)
		{
 			return dal.Delete(customerToken,ScoreId,EvaluationId );
		}
		//得到 TrainingScore 对象实体  
		public static TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScore GetModel(string customerToken,Guid ScoreId,Guid? EvaluationId = null)
		{
			// Only ScoreId and EvaluationId are set; the remaining positional filters and pageInfo
			// are null.
			List<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScore> TrainingScores =Search<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScore>(customerToken, new Guid?(ScoreId), EvaluationId, null, null, null, null, null, null, null, null, null, null, null, null, null);
            if (TrainingScores.Count > 0)
                return TrainingScores[0];
            else
                return null;
		}		
		//得到 TrainingScore对象实体，缓存使用  
		public static TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScore GetModelByCache(string customerToken,Guid ScoreId,Guid? EvaluationId = null)
		{
            
			// EvaluationId is not in the key, so once a score is cached it is returned for any
			// EvaluationId passed. A missing score is never cached and is looked up on every call.
			string CacheKey = "TrainingScoreModel-" + ScoreId;
			TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScore model = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScore;
			if(model ==null)
			{
				model= GetModel(customerToken,ScoreId,EvaluationId);
				if(model!=null)
					NetTrmpEnvironment.InProcessCache.Insert(CacheKey,model);
			}
			return model;       
		}

        //Search TrainingScore 数据集。 
        public static List<T> Search<T>(string customerToken, Guid? ScoreId = null, Guid? EvaluationId = null, Guid? ScoreConfigurationId = null, string Content = null, int? ScoreConfigurationType = null, decimal? Fraction = null, int? IsAutomatic = null, int? IsFillIn = null,  int? FillIn = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null,PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScore, new()
		{
			// Filters are forwarded by position, so this order must match the data access Search
			// method.
			return dal.Search<T>(customerToken,ScoreId , EvaluationId , ScoreConfigurationId , Content , ScoreConfigurationType , Fraction , IsAutomatic , IsFillIn , FillIn , Creator , AddTime , UpdatePerson , UpdateTime , DelSign ,pageInfo);
		}
	}
}
