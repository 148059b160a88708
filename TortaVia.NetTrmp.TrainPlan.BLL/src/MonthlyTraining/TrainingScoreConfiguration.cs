/*
 * Provides static create, read, update, delete and search operations for score configuration
 * records, passed through to one shared data access object. GetModel runs Search on
 * ScoreConfigurationId, and optionally YearInfo, and returns the first row or null.
 * GetModelByCache keeps non-null results in the in-process cache, keyed by ScoreConfigurationId
 * only.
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
	public static class TrainingScoreConfiguration
	{  
		/// <summary>
		/// The data access object is created once, when the class is first used, and reused by
		/// every method.
		/// </summary>
		private static readonly ITrainingScoreConfiguration dal=DataAccess.CreatDalInstace<ITrainingScoreConfiguration>();
 		//是否存在 TrainingScoreConfiguration
		public static bool Exists(string customerToken, Guid ScoreConfigurationId, int? YearInfo = null)
		{
			// YearInfo, when given, narrows the existence check to that year.
			return dal.Exists(customerToken,ScoreConfigurationId ,YearInfo );
		}
        //添加 TrainingScoreConfiguration
		public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration model)
		{
		   return dal.Add(customerToken,model);
		}
        //更新 TrainingScoreConfiguration
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration model)
        {
            return dal.Update(customerToken, model);
		}

        //s删除 TrainingScoreConfiguration
        public static  bool Delete(string customerToken, Guid ScoreConfigurationId, int? YearInfo = null)
        {
            return dal.Delete(customerToken, ScoreConfigurationId ,YearInfo );
		}
		//得到 TrainingScoreConfiguration 对象实体  
		public static TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration GetModel(string customerToken, Guid ScoreConfigurationId, int? YearInfo = null)
		{
            // YearInfo sits in the ninth slot, after IsTurnOn, so shifting these null arguments
            // would apply the year to the wrong filter.
            List<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration> trainingScoreConfigurations = Search<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration>(customerToken, new Guid?(ScoreConfigurationId), null, null, null, null, null, null, null, YearInfo, null, null, null, null, null, null);
            if (trainingScoreConfigurations.Count > 0)
                return trainingScoreConfigurations[0];
            else
                return null;
		}		
		//得到 TrainingScoreConfiguration对象实体，缓存使用  
		public static TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration GetModelByCache(string customerToken, Guid ScoreConfigurationId, int? YearInfo = null)
		{            
			// YearInfo is not in the key, so a configuration cached for one year is returned for a
			// call with another year. A null result is not stored.
			string CacheKey = "TrainingScoreConfigurationModel-" + ScoreConfigurationId;
			TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration model = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration;
			if(model ==null)
			{
				model= GetModel(customerToken,ScoreConfigurationId,YearInfo);
				if(model!=null)
					NetTrmpEnvironment.InProcessCache.Insert(CacheKey,model);
			}
			return model;       
		}

        //Search TrainingScoreConfiguration 数据集。 
        public static List<T> Search<T>(string customerToken, Guid? ScoreConfigurationId = null, Guid? ExecutionId = null, string Content = null, int? ScoreConfigurationType = null, decimal? Fraction = null, int? IsAutomatic = null, int? IsFillIn = null, int? IsTurnOn = null, int? YearInfo = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null,PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration, new()
		{
			// Arguments are forwarded by position and must stay in the same order as the data
			// access Search parameters.
			return dal.Search<T>(customerToken,ScoreConfigurationId , ExecutionId , Content , ScoreConfigurationType , Fraction , IsAutomatic , IsFillIn , IsTurnOn , YearInfo , Creator , AddTime , UpdatePerson , UpdateTime , DelSign ,pageInfo);
		}
	}
}
